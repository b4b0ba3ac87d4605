using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of rows made once it starts: row i is the prefab GetListItemName(i) names (null ends the
/// list), cleared by ListItemInitialize and filled by ListItemInjection.
/// </summary>
public class WindowSystemListLight : MonoBehaviour
{
    public Func<int, string> GetListItemName;

    public Action<int, GameObject> ListItemInjection;

    public Action<int, GameObject> ListItemInitialize;

    private readonly List<GameObject> rows_ = new List<GameObject>();

    private void Start()
    {
        for (string name; null != (name = this.GetListItemName(this.rows_.Count));)
        {
            var row = (GameObject)UnityEngine.Object.Instantiate(WindowSystemLoader.load(name));
            row.transform.SetParent(this.transform, false);
            this.rows_.Add(row);
            this.ListItemInitialize(this.rows_.Count - 1, row);
            this.ListItemInjection(this.rows_.Count - 1, row);
        }
    }
}
