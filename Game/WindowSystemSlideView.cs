using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Pages side by side, one shown at a time, changed by a swipe. The pages are the prefabs that
/// GetViewPrefab gives for 0, 1, ... (null ends them); SetViewObject fills each page made, and
/// OnChangeView is told the page now shown.
/// </summary>
public class WindowSystemSlideView : MonoBehaviour, IEndDragHandler
{
    public Func<int, GameObject> GetViewPrefab;

    public Action<int, GameObject> SetViewObject;

    public Action<int, GameObject> OnChangeView;

    private readonly List<GameObject> pages_ = new List<GameObject>();

    private int index_ = 0;

    /// <summary>
    /// Makes the pages anew and shows page index.
    /// </summary>
    public void Reset(int index)
    {
        foreach (var page in this.pages_)
        {
            UnityEngine.Object.Destroy(page);
        }
        this.pages_.Clear();
        for (GameObject prefab; null != (prefab = this.GetViewPrefab(this.pages_.Count));)
        {
            var page = (GameObject)UnityEngine.Object.Instantiate(prefab);
            page.transform.SetParent(this.transform, false);
            this.pages_.Add(page);
            this.SetViewObject(this.pages_.Count - 1, page);
        }
        this.show(index);
    }

    /// <summary>
    /// A swipe to the left shows the next page, to the right the one before (none past the ends).
    /// </summary>
    public void OnEndDrag(PointerEventData e)
    {
        this.show(this.index_ + (e.position.x < e.pressPosition.x ? 1 : -1));
    }

    private void show(int index)
    {
        if (index < 0 || this.pages_.Count <= index)
        {
            return;
        }
        this.index_ = index;
        for (int i = 0; i < this.pages_.Count; ++i)
        {
            this.pages_[i].SetActive(i == index);
        }
        this.OnChangeView(index, this.pages_[index]);
    }
}
