/*
 * A battle unit that combines stats (PropertyGroup), skills and buffs (SkillGroup), and a state
 * machine of ActionState objects keyed by eActionState. OnInit builds all of these from a RoleCfg,
 * so it must run before Update, which ticks the current state and then the skill group. InitModel
 * takes a base prefab from the pool, adds the class model, routes animation events to AnimCall and
 * resets combat fields; DestroyModel returns both objects. AttackTarget works through dodge,
 * variance, crits and armour before calling the target's OnDamage, which lowers health, shows
 * floating text and switches to Dead at zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using Random = UnityEngine.Random;

public class Role : Unit
{
    private const string ROLE_BASE_PATH = "Prefab/Roles/Role_Base";
    private const string ROLE_CARD_PATH = "Prefab/UI/Role_Card";

    public eActionState CurrentState { get; set; }
    public PropertyGroup PropertyGroup;
    public SkillGroup SkillGroup;

    public Animator Animator { get; set; }
    public GameObject Model { get; set; }
    public GameObject Card { get; set; }

    public RoleCfg Config { get; private set; }
    public bool CanReap { get; set; }

    /// <summary>
    /// Animation event names mapped to handlers: "ActionDone" is forwarded to the current state,
    /// and "AttackPoint" does nothing here.
    /// </summary>
    public Dictionary<string, Action> AnimCall;
    private Dictionary<eActionState, ActionState> ActionStates;

    public PathPlaner PathPlaner { get; }
    public Steering Steering { get; }

    public Action OnDead;
    public Action OnDestory;
    public MsgHandler DamageDel;
    /// <summary>
    /// WaitStage sets this to the spawn order (1, 2, ...).
    /// </summary>
    public int StartDelay { get; set; } = 0;
    public int MapNode { get; set; } = -1;

    public Role()
    {
        PathPlaner = new PathPlaner(this);
        Steering = new Steering(this);
    }

    public override void OnInit(RoleCfg config)
    {
        Config = config;
        PropertyGroup = new PropertyGroup(Config);
        SkillGroup = new SkillGroup(this);
        ActionStates = new()
        {
            {eActionState.Wait, new WaitState(this)},
            {eActionState.Move, new MoveState(this)},
            {eActionState.Dead, new DeadState(this)},
            {eActionState.Prepare, new PrepareState(this)},
            {eActionState.Idle, new IdleState(this)},
            {eActionState.Attack, new AttackState(this)},
            {eActionState.Cheer, new CheerState(this)},
            {eActionState.Diz, new DizState(this)},
        };
        AnimCall = new()
        {
            {"AttackPoint",()=>
                {
                }
            },
            {"ActionDone",()=>
                {
                    ActionStates[CurrentState].OnMsg("ActionDone");
                }
            },
        };
        // Assigned directly, so no state's OnExit or OnStart runs during initialisation.
        CurrentState = eActionState.Wait;

    }

    public override void Update()
    {
        ActionStates[CurrentState].Update();
        SkillGroup.Update();
    }

    public float GetProperty(PropertyType type)
    {
        // A stat the group doesn't hold reads as 0, so Accuracy, Ignore and Draw, which are absent
        // from the defaults, add nothing unless granted.
        if (!PropertyGroup.Propertys.ContainsKey(type))
        {
            return 0;
        }
        else
        {
            return PropertyGroup.Propertys[type];
        }
    }

    public float GetPropertyDynamic(PropertyType type)
    {
        if (!PropertyGroup.DynamicPropertys.ContainsKey(type))
        {
            return 0;
        }
        else
        {
            return PropertyGroup.DynamicPropertys[type];
        }
    }

    /// <summary>
    /// 初始化模型
    /// </summary>
    /// <param name="pose"></param>
    /// <param name="rotation"></param>
    public void InitModel(Vector3 pose, Quaternion rotation)
    {
        // The card and any earlier model are disposed first, so a role never holds two scene
        // objects.
        if (Card != null)
        {
            
            GameObject.Destroy(Card);
        }
        if (Model != null)
        {
            DestroyModel();
        }
        BattleMono.GetSystem<PoolSystem>().CheckPool(ROLE_BASE_PATH);
        Model = PoolManager.Dequeue(ROLE_BASE_PATH).gameObject;
        Model.SetActive(true);
        Model.transform.SetParent(BattleMono.Instance.UnitParent);
        Model.transform.position = pose;
        Model.transform.rotation = rotation;
        Model.transform.localScale = Vector3.one;
        GameObject classModel;
        // Gladiator class models are loaded directly instead of taken from the pool; DestroyModel
        // matches this by destroying them instead of enqueuing them.
        if (Config.Class == "Gladiator")
        {
            classModel= ResourceManager.AllocObjectSync(Config.Model).gameObject;
        }
        else
        {
            BattleMono.GetSystem<PoolSystem>().CheckPool(Config.Model);
            classModel = PoolManager.Dequeue(Config.Model).gameObject;
        }
        classModel.SetActive(true);
        // DestroyModel later treats child index 1 of the base model as this class model.
        classModel.transform.SetParent(Model.transform);
        classModel.transform.localPosition = Vector3.zero;
        classModel.transform.localRotation = Quaternion.identity;
        //模型初始化
        Model.GetComponent<Unit_Prefab>();
        Model.GetComponentInChildren<RoleTrigger>().Role = this;
        //模型动画初始化
        Animator = classModel.GetComponent<Animator>();
        // An event name missing from AnimCall throws, so every animation event on the class
        // model's clips needs an entry.
        Animator.GetComponent<AnimCaller>().StrDelegate = delegate (string p)
        {
            if (AnimCall.ContainsKey(p))
            {
                AnimCall[p]();
            }
            else
            {
                throw new Exception("不存在动画回调" + p);
            }
        };
        Animator.CrossFadeInFixedTime("Ground", 0.15f);
        // SetState runs OnExit of whatever state was current before it enters Wait.
        SetState(eActionState.Wait);
        PropertyGroup.Target = null;
        PropertyGroup.TargetRange = 0;
        PropertyGroup.IsDead = false;
    }

    /// <summary>
    /// 模型销毁
    /// </summary>
    public void DestroyModel()
    {
        if (Model != null)
        {
            // Skills and buffs are cleared before the models go back to the pool or are destroyed.
            SkillGroup.Clear();
            PoolManager.Enqueue(Model.GetComponent<Poolable>());
            if(Config.Class == "Gladiator")
            {
                GameObject.Destroy(Model.transform.GetChild(1).gameObject);
            }
            else
            {
                PoolManager.Enqueue(Model.transform.GetChild(1).GetComponent<Poolable>());
            }
            
            Model = null;
        }
    }

    /// <summary>
    /// 生成单位卡片
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="isUIPosition"></param>
    /// <returns></returns>
    public GameObject CreatCard(Vector3 pos, bool isUIPosition)
    {
        if (Card != null)
        {
            GameObject.Destroy(Card);
        }
        // The card is created under the KeepGridsUI transform, and its placement is left to the
        // "PositionRoleCard" message handler.
        Card = GameObject.Instantiate(ResourceManager.LoadPrefabSync(ROLE_CARD_PATH) as GameObject, pos, Quaternion.identity, UIManager.GetUI<KeepGridsUI>().transform);
        Card.GetComponent<RoleCardItem>().Setup(this);
        MsgManager.Instance.SendMessage("PositionRoleCard", Card.transform, pos, isUIPosition);
        return Card;
    }

    /// <summary>
    /// 销毁单位卡片
    /// </summary>
    public void DestroyCard()
    {
        if (Card != null)
        {
            GameObject.Destroy(Card);
        }
    }

    /// <summary>
    /// 添加Buff
    /// </summary>
    /// <param name="buff"></param>
    public void AddBuff(BaseBuff buff)
    {
        // Dead roles ignore new buffs. A buff already in the same Group is cleared before the new
        // one is added, so each group keeps only its newest buff active.
        if (!PropertyGroup.IsDead)
        {
            buff.InitBuff(this);
            BaseBuff lastBuff = SkillGroup.GetBuffByGroup(buff.Config.Group);
            if (lastBuff != null)
            {
                lastBuff.Clear();
            }
            SkillGroup.AddBuff(buff);
        }
    }

    /// <summary>
    /// 攻击目标
    /// </summary>
    /// <param name="target"></param>
    public void AttackTarget(Role target)
    {
        if (target == null)
        {
            return;
        }
        if (target.CurrentState == eActionState.Dead)
        {
            return;
        }
        // Dodge and Accuracy are percentages checked against a uniform 0–100 roll: Dodge 15 and
        // Accuracy 5 give a 10% chance to miss.
        if (target.GetProperty(PropertyType.Dodge) - GetProperty(PropertyType.Accuracy) >= Random.Range(0f, 100f))
        {
            MsgManager.Instance.SendMessage("BattleShowInfo", InfoType.Miss, target.Model.transform, TextManager.GetText("UI_Miss"));
            AudioManager.Instance.PlayOnceSingle("Battle_Dodge", 0.1f);
            return;
        }
        //伤害浮动在-4%到 +4%
        float dmg = GetProperty(PropertyType.Attack) * (1 + GetProperty(PropertyType.AttackPerc)) * (1 + Random.Range(-0.04f, 0.04f));
        float critRoll = Random.Range(0f, 100f);
        bool isCri = false;
        // Critical is a percentage chance, and CriticalDamage is a fraction added to 1, so 0.5
        // makes a crit deal 1.5×.
        if (GetProperty(PropertyType.Critical) >= critRoll)
        {
            isCri = true;
            dmg *= 1 + GetProperty(PropertyType.CriticalDamage);
            AudioManager.Instance.PlayOnceSingle("Battle_HitCri", 0.1f);
        }

        // Armour minus Ignore is floored at -10, so the multiplier 20/(armour+20) peaks at 2.
        // Armour 20 gives 0.5×, 0 gives 1×, and -30 is treated as -10, giving 2×.
        dmg *= 20/(Mathf.Max(-10,target.GetProperty(PropertyType.Armor) - GetProperty(PropertyType.Ignore))+20);
        // Draw heals the attacker by a fraction of the final damage, so Draw 0.1 on a 200 hit
        // heals 20.
        if (GetProperty(PropertyType.Draw) > 0)
        {
            OnHeal(GetProperty(PropertyType.Draw) * dmg);
        }
        // Each hit that isn't dodged charges both sides' Power by their own PowerReg, capped at
        // their Power maximum. With the defaults of 15 and 100, seven hits fill it.
        PropertyGroup.AddPropertyDynamic(PropertyType.Power, GetProperty(PropertyType.PowerReg));
        target.PropertyGroup.AddPropertyDynamic(PropertyType.Power, target.GetProperty(PropertyType.PowerReg));
        target.OnDamage(this, dmg, isCri);
    }

    /// <summary>
    /// 受到伤害时
    /// </summary>
    /// <param name="attacker"></param>
    /// <param name="dmg"></param>
    public void OnDamage(Role attacker, float dmg, bool isCri = false)
    {
        // Hits on a dead role are ignored, so the death sequence below is not triggered again.
        if (CurrentState == eActionState.Dead)
        {
            return;
        }
        // Health is floored at 0 by RemovePropertyDynamic, and the returned current value decides
        // death.
        float hp = PropertyGroup.RemovePropertyDynamic(PropertyType.Health,dmg);
        // The floating damage text is skipped when the role has no model.
        if (Model != null)
        {
            if (isCri)
            {
                MsgManager.Instance.SendMessage("BattleShowInfo", InfoType.Critical, Model.transform, "-"+Mathf.Round(dmg).ToString());
            }
            else
            {
                MsgManager.Instance.SendMessage("BattleShowInfo", InfoType.Damage, Model.transform, "-" + Mathf.Round(dmg).ToString());
            }
        }
        if (hp <= 0)
        {
            // IsDead is set before the callbacks run, so AddBuff rejects any buff applied from
            // OnDead or OnDestory.
            PropertyGroup.IsDead = true;
            SetState(eActionState.Dead);
            OnDead?.Invoke();
            OnDestory?.Invoke();
            return;
        }
        else
        {
            // BattleOnDamage is broadcast only for positive damage from a known attacker, while
            // DamageDel receives every survived hit as {attacker, dmg}.
            if (attacker != null && dmg > 0)
            {
                MsgManager.Instance.SendMessage("BattleOnDamage", attacker, dmg);
            }
            DamageDel?.Invoke(new object[] { attacker, dmg });
        }
    }
    public void OnHeal(float num)
    {
        // Dead roles can't be healed. Health is capped at its maximum, but the text shows the
        // requested amount.
        if (CurrentState == eActionState.Dead)
        {
            return;
        }
        PropertyGroup.AddPropertyDynamic(PropertyType.Health, num);
        MsgManager.Instance.SendMessage("BattleShowInfo", InfoType.Heal, Model.transform, "+"+Mathf.Round(num).ToString());
        BattleMono.GetSystem<EffectSystem>().NewEffect("Prefab/VFX/VFX_HealOnce", Model);
    }

    public void SetState(eActionState state, params object[] p)
    {
        // The old state's OnExit runs before the switch and the new state's OnStart gets p, so
        // setting the current state again re-runs both hooks.
        ActionStates[CurrentState].OnExit();
        CurrentState = state;
        ActionStates[CurrentState].OnStart(p);
    }
}
