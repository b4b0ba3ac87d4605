/*
 * Keeps the sprites assigned in the inspector and, in OnEnable, indexes them by sprite name in a
 * dictionary that the indexer reads. While the array is null the dictionary is never built. An
 * unknown name throws from the dictionary lookup.
 */
using UnityEngine;
using UnityEngine.Assertions;

using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

/// <summary>
/// スプライトを名前で一元管理する、スプライトアセットのコンテナー。
/// </summary>
public sealed class SpriteAssetsContainer : ScriptableObject
{
    [SerializeField]
    private Sprite[] sprites_;

    // スプライト名とSpriteのMapはOnEnableで構築。
    private Dictionary<string, Sprite> cachedMap_;

    public void OnEnable()
    {
        if (sprites_ == null) return;

        if (cachedMap_ == null)
        {
            cachedMap_ = new Dictionary<string, Sprite>(sprites_.Length);
            // Add throws if two sprites share a name.
            for (var i = 0; i < sprites_.Length; ++i)
                cachedMap_.Add(sprites_[i].name, sprites_[i]);
        }
    }

    /// <summary>
    /// 名前から Sprite を返します。
    /// </summary>
    /// <param name="key">Name.</param>
    public Sprite this[string key] { get { return cachedMap_[key]; } }
}
