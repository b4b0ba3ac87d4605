using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The master tables: JSON text assets under Resources "tables/", each `{root: {rowKey: {field: value}}}`.
/// Numbers are kept as double, as the accessors unbox them.
/// </summary>
public class TableResources
{
    public const string TABLE_PATH = "tables/";

    private readonly Dictionary<string, Dictionary<string, object>> tables_ = new Dictionary<string, Dictionary<string, object>>();

    /// <summary>
    /// Loads every table the accessors name, then calls back.
    /// </summary>
    public void loadTable(System.Action callback)
    {
        var list = Resources.Load(TABLE_PATH + "tables") as TextAsset;
        if (null != list)
        {
            foreach (var name in list.text.Split(new[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                getTable(name.Trim());
            }
        }
        if (null != callback)
        {
            callback();
        }
    }

    public void clear()
    {
        this.tables_.Clear();
    }

    /// <summary>
    /// The decoded table file, loaded on first use; null when there is no such table.
    /// </summary>
    public Dictionary<string, object> getTable(string name)
    {
        Dictionary<string, object> table;
        if (false == this.tables_.TryGetValue(name, out table))
        {
            var asset = Resources.Load(TABLE_PATH + name) as TextAsset;
            table = null == asset ? null : toDouble(MiniJSON.Json.Deserialize(asset.text)) as Dictionary<string, object>;
            if (null == table)
            {
                Debug.LogWarning("table not found: " + name);
            }
            this.tables_[name] = table;
        }
        return table;
    }

    private static object toDouble(object value)
    {
        var map = value as Dictionary<string, object>;
        if (null != map)
        {
            foreach (var key in new List<string>(map.Keys))
            {
                map[key] = toDouble(map[key]);
            }
            return map;
        }
        var list = value as List<object>;
        if (null != list)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                list[i] = toDouble(list[i]);
            }
            return list;
        }
        return value is long ? (double)(long)value : value;
    }
}
