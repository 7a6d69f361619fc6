/*
 * Parses a fourteen-column skill row: an ID, icon, name, two descriptions, group, class, level and
 * a float cooldown. It then reads cast and hit effect and audio names, and a Values string.
 */
using System;

public class SkillCfg : BaseResData
{
    public string Icon;
    public string Name;
    public string Desc;
    public string EffectDesc;
    public string Group;
    public string Class;
    public int Level;
    public float CoolDown;
    public string CallVFX;
    public string CallAudio;
    public string HitVFX;
    public string HitAudio;
    public string Values;

    public override void FillData(string data)
    {
        string[] arr = data.Split('|');
        ResourceInitUtil.InitField(arr[0], out ID);
        ResourceInitUtil.InitField(arr[1], out Icon);
        ResourceInitUtil.InitField(arr[2], out Name);
        ResourceInitUtil.InitField(arr[3], out Desc);
        ResourceInitUtil.InitField(arr[4], out EffectDesc);
        ResourceInitUtil.InitField(arr[5], out Group);
        ResourceInitUtil.InitField(arr[6], out Class);
        ResourceInitUtil.InitField(arr[7], out Level);
        ResourceInitUtil.InitField(arr[8], out CoolDown);
        ResourceInitUtil.InitField(arr[9], out CallVFX);
        ResourceInitUtil.InitField(arr[10], out CallAudio);
        ResourceInitUtil.InitField(arr[11], out HitVFX);
        ResourceInitUtil.InitField(arr[12], out HitAudio);
        // Values stays one raw string, while BuffCfg, for example, splits its property into typed
        // fields during parsing.
        ResourceInitUtil.InitField(arr[13], out Values);

    }

    public static bool HasKey { get { return true; } }


}
