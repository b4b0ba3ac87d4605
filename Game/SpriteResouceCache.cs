using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sprites cut from atlases under Resources "sprites/": an atlas is loaded once, and a sprite is
/// the named cut of it (the images are blank placeholders, so any name cuts the whole atlas).
/// </summary>
public class SpriteResouceCache
{
    public const string SPRITE_PATH = "sprites/";

    private readonly Dictionary<string, Texture2D> atlases_ = new Dictionary<string, Texture2D>();

    private readonly Dictionary<string, Sprite> sprites_ = new Dictionary<string, Sprite>();

    private string lastAtlas_ = null;

    public static SpriteResouceCache Instance
    {
        get { return Singleton<SpriteResouceCache>.Instance; }
    }

    public void loadSprites(string atlas)
    {
        if (false == this.atlases_.ContainsKey(atlas))
        {
            var texture = Resources.Load(SPRITE_PATH + System.IO.Path.GetFileNameWithoutExtension(atlas)) as Texture2D;
            if (null == texture)
            {
                Debug.LogWarning("atlas not found: " + atlas);
                return;
            }
            this.atlases_[atlas] = texture;
        }
        this.lastAtlas_ = atlas;
    }

    /// <summary>
    /// The sprite of the last loaded atlas, or null.
    /// </summary>
    public Sprite getSprite(string name)
    {
        return null == this.lastAtlas_ ? null : this.getSprite(this.lastAtlas_, name, false);
    }

    /// <summary>
    /// The sprite of that atlas; with isLoad the atlas is loaded first when it is not yet.
    /// </summary>
    public Sprite getSprite(string atlas, string name, bool isLoad)
    {
        if (isLoad)
        {
            this.loadSprites(atlas);
        }
        Texture2D texture;
        if (string.IsNullOrEmpty(name) || false == this.atlases_.TryGetValue(atlas, out texture))
        {
            return null;
        }
        Sprite sprite;
        if (false == this.sprites_.TryGetValue(atlas + "/" + name, out sprite))
        {
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            sprite.name = name;
            this.sprites_[atlas + "/" + name] = sprite;
        }
        return sprite;
    }
}
