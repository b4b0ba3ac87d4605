using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Frees the unused resources and the managed heap.
/// </summary>
public class RegularGarbageCollector : MonoBehaviour
{
    public void unloadResources(Action onEnd)
    {
        this.StartCoroutine(this.unload(onEnd));
    }

    private IEnumerator unload(Action onEnd)
    {
        yield return Resources.UnloadUnusedAssets();
        GC.Collect();
        onEnd();
    }
}
