/*
 * Base class for a role's skills, built by reflection from a SkillCfg whose Class names the
 * concrete type. CreateSkill looks up the config, creates that type and calls InitSkill, which
 * binds the role and config and stores Level counting from zero. OnSkillActive spawns the call
 * effect on the role's model and plays the call sound. Update counts CoolDown down by frame time,
 * and subclasses override the empty hooks. A config string of "0" means no effect or sound.
 */
using System;

public class BaseSkill
{
    public string Id { get; private set; }
    public SkillType SkillType { get; set; }
    public Role Role { get; set; }
    public float CoolDown { get; set; }
    public int Level { get; set; }
    public SkillCfg Config { get; set; }
    public System.Action ActionStart;
    public System.Action ActionActive;

    public virtual void InitSkill(Role role, SkillCfg config)
    {
        Role = role;
        Config = config;
        Id = config.ID;
        // Config levels start at 1 and are stored counting from zero, so config Level 2 becomes 1.
        Level = config.Level - 1;
    }
    /// <summary>
    /// 技能拿属性
    /// </summary>
    public virtual void OnBattleInit()
    {

    }

    public virtual void OnSkillStart()
    {

    }

    public virtual void OnSkillActive()
    {
        string callVfx = Config.CallVFX;
        if(callVfx != "0")
        {
            BattleMono.GetSystem<EffectSystem>().NewEffect(callVfx, Role.Model);
        }
        CallVoice();
    }

    public virtual void Update()
    {
        if (CoolDown > 0)
        {
            CoolDown -= UnityEngine.Time.deltaTime;
        }
    }

    public virtual void OnSkillClear()
    {

    }
    /// <summary>
    /// The semicolon list is split again on every access, so "10;0.5" gives ["10", "0.5"].
    /// </summary>
    protected string[] Values => Config.Values.Split(';');

    protected float PlusDamage(float dmg, float rate)
    {
        // Example: dmg 10, Attack 50, AttackPerc 0.2 and rate 1.5 give 10 + 50 × 1.2 × 1.5 = 100.
        return dmg + Role.GetProperty(PropertyType.Attack) * (1 + Role.GetProperty(PropertyType.AttackPerc)) * rate;
    }

    protected string HitVFX => Config.HitVFX;

    protected string CallVFX => Config.CallVFX;

    protected void HitVoice()
    {
        string audio = Config.HitAudio;
        if (audio == "0")
        {
            return;
        }
        AudioManager.Instance.PlayOnceSingle(audio, 0.2f);
    }

    protected void CallVoice()
    {
        string audio = Config.CallAudio;
        if (audio == "0")
        {
            return;
        }
        AudioManager.Instance.PlayOnceSingle(audio, 0.2f);
    }

    public static BaseSkill CreateSkill(Role role,string id)
    {
        SkillCfg skillCfg = ConfigManager.GetConfigByID<SkillCfg>(id);
        if(skillCfg == null)
        {
            UnityEngine.Debug.Log($"=======[{id}]");
        }
        // Type.GetType resolves the concrete skill class from the name in the config's Class
        // string.
        BaseSkill skill = (BaseSkill)Activator.CreateInstance(Type.GetType(skillCfg.Class));
        skill.InitSkill(role, skillCfg);
        return skill;
    }
}
