/*
 * Timed status effect on a role. CreateBuff builds the subclass named in the config by reflection
 * and attaches that config. InitBuff then binds the buff to a role, starts the countdown from the
 * configured life and spawns an effect that follows the role's model. Update counts down each
 * frame until Clear flags both the effect and the buff as removed.
 */
using UnityEngine;

public class BaseBuff
{
    public string ID { get; set; }
    public BuffCfg Config { get; private set; }

    public Role Role { get; set; }
    public int Level { get; set; }
    public bool IsRemoved { get; protected set; }
    public virtual void InitBuff(Role role) {
        Role = role;
        Count = this.Config.Life;
        Level = this.Config.Level;

        string effect = Config.VFX;
        // VFX values of empty or "0" skip spawning an effect.
        if (effect != "" && effect != "0")
        {
            var effectHandler = (EffectHandler_Follow)BattleMono.GetSystem<EffectSystem>()
                .NewEffect(effect, role.Model.transform.position + new Vector3(0, 1, 0), role.Model.transform.rotation);

            // On a repeated InitBuff the earlier effect is flagged for removal before being
            // replaced, so only one follows the role.
            if (VFX != null)
                VFX.GetComponent<EffectHandler>().IsRemoved = true;
            VFX = effectHandler.gameObject;
            effectHandler.Node = role.Model.transform;
        }
        IsRemoved = false;
    }

    float Count;
    GameObject VFX;
    public virtual void Update()
    {
        // A life of zero or less never counts down, so such a buff lasts until Clear is called
        // directly.
        if (Count > 0)
        {
            Count -= Time.deltaTime;
            if (Count <= 0f)
            {
                Clear();
            }
        }
    }

    public virtual void Clear()
    {
        if (VFX != null)
            VFX.GetComponent<EffectHandler>().IsRemoved = true;
        IsRemoved = true;
    }

    public void ResetTime()
    {
        Count = Config.Life;
    }

    public static BaseBuff CreateBuff(string id)
    {
        var cfg = ConfigManager.GetConfigByID<BuffCfg>(id);
        // cfg.Class must name a BaseBuff subclass that Type.GetType can resolve; otherwise
        // creation or the cast throws.
        var buff = (BaseBuff)System.Activator.CreateInstance(System.Type.GetType(cfg.Class));
        buff.Config = cfg;
        buff.ID = cfg.ID;
        return buff;
    }
}
