/*
 * Action skill that, after base activation, adds to its own role the buff whose BuffCfg ID is
 * Values[0].
 */
using UnityEngine;

public class Taunt : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();


        var cfg = ConfigManager.GetConfigByID<BuffCfg>(Values[0]);
        var buff = BaseBuff.CreateBuff(cfg.ID);
        this.Role.AddBuff(buff);
    }
}
