// Stand-in for NGUI's UIAtlas: a blank atlas asset that hands out a blank sprite entry for any name.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    /// <summary>One sprite of the atlas: its name, rectangles and padding (left, top, right, bottom).</summary>
    [System.Serializable]
    public class Sprite
    {
        public string name;
        public Rect outer;
        public Rect inner;
        public Vector4 padding;
    }

    [SerializeField] List<Sprite> sprites = new List<Sprite>();

    public List<Sprite> spriteList { get { return sprites; } }

    /// <summary>The sprite of that name; blank art has every name, so a missing one is added empty.</summary>
    public Sprite GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (Sprite s in sprites)
        {
            if (s.name == name) return s;
        }
        Sprite blank = new Sprite();
        blank.name = name;
        sprites.Add(blank);
        return blank;
    }
}
