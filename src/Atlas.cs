/*
 * Builds a name-to-sprite lookup from the serialized list so sprites can be fetched by name; Init
 * must run before GetSpriteByName, and again after the list changes.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct SpritePair
{
    public string name;
    public Sprite sprite;
    public SpritePair(string name, Sprite sprite)
    {
        this.name = name;
        this.sprite = sprite;
    }
}
/// <summary>
/// 图集加载类
/// </summary>
public class Atlas : MonoBehaviour
{
    public List<SpritePair> sprites = new List<SpritePair>();

    private Dictionary<string, Sprite> m_spriteDict = new Dictionary<string, Sprite>();

    public void Init()
    {
        m_spriteDict.Clear();
        for (int i = 0; i < sprites.Count; i++)
        {
            // Dictionary.Add throws on a repeated name, so every name in the list must be unique.
            m_spriteDict.Add(sprites[i].name, sprites[i].sprite);
        }
    }

    public Sprite GetSpriteByName(string name)
    {
        // An unknown name throws KeyNotFoundException rather than returning null.
        return m_spriteDict[name];
    }
}
