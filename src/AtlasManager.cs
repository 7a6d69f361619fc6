/*
 * Caches sprites loaded from Resources by name. A cached entry that compares equal to null,
 * whether missing or destroyed, is loaded again on the next request.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Icons by name, each loaded once.
/// </summary>
public static class AtlasManager
{
    private static Dictionary<string, Sprite> s_sprites = new Dictionary<string, Sprite>();

    public static Sprite GetSprite(string name)
    {
        Sprite sprite;
        if (!s_sprites.TryGetValue(name, out sprite) || sprite == null)
        {
            sprite = Resources.Load<Sprite>(name);
            s_sprites[name] = sprite;
        }
        return sprite;
    }
}
