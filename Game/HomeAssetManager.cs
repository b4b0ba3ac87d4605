using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the home screens' soldier art from Resources "soldier_image/": per soldier a bust-up and a
/// full art image ("&lt;id&gt;_bustup", "&lt;id&gt;_full"), and its evolved form's (the Soldier table's
/// evolution id). The images are blank placeholders.
/// </summary>
public class HomeAssetManager
{
    public const string SOLDIER_IMAGE_PATH = "soldier_image/";

    private readonly Dictionary<string, ResourceRequest> requests_ = new Dictionary<string, ResourceRequest>();

    public static HomeAssetManager Instance
    {
        get { return Singleton<HomeAssetManager>.Instance; }
    }

    /// <summary>
    /// True once every image asked for has loaded (the flag is not used here).
    /// </summary>
    public bool loadFinish(bool isForce)
    {
        foreach (var request in this.requests_.Values)
        {
            if (false == request.isDone)
            {
                return false;
            }
        }
        return true;
    }

    public void loadHomeSoldierImage(string id, bool isEvo)
    {
        foreach (var name in imageNames(id, isEvo))
        {
            if (false == this.requests_.ContainsKey(name))
            {
                this.requests_[name] = Resources.LoadAsync(SOLDIER_IMAGE_PATH + name);
            }
        }
    }

    /// <summary>
    /// Base bust-up, base full art, then (with isEvo) the evolved ones; an image not loaded is null.
    /// </summary>
    public List<Sprite> getLoadAssetSoldierSprite(string id, bool isEvo)
    {
        var sprites = new List<Sprite>();
        foreach (var name in imageNames(id, isEvo))
        {
            ResourceRequest request;
            var texture = this.requests_.TryGetValue(name, out request) && request.isDone ? request.asset as Texture2D : null;
            sprites.Add(null == texture ? null : Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero));
        }
        return sprites;
    }

    /// <summary>
    /// Drops the loaded soldier images (only images are loaded here, so the voice flag does nothing).
    /// </summary>
    public void unloadSoldierAsset(bool isImage, bool isVoice)
    {
        if (isImage)
        {
            this.unusedSoliderAssetImage();
        }
    }

    public void unusedSoliderAssetImage()
    {
        this.requests_.Clear();
        Resources.UnloadUnusedAssets();
    }

    private static List<string> imageNames(string id, bool isEvo)
    {
        var names = new List<string> { id + "_bustup", id + "_full" };
        if (isEvo)
        {
            var evoId = Singleton<SoldierTableAccessor>.Instance.getEvolutionId(id);
            names.Add(evoId + "_bustup");
            names.Add(evoId + "_full");
        }
        return names;
    }
}
