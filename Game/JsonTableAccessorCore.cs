using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A table held as decoded JSON: `{rootKey: {rowKey: {field: value}}}`.
/// </summary>
public class JsonTableAccessorCore : TableAccessorCore
{
    private Dictionary<string, object> rows_ = new Dictionary<string, object>();

    private string[] keys_ = new string[0];

    public override string[] Keys
    {
        get { return this.keys_; }
    }

    /// <summary>
    /// Takes the rows under rootKey; a missing root leaves the table empty.
    /// </summary>
    protected void reset(Dictionary<string, object> root, string rootKey)
    {
        object rows = null;
        this.rows_ = (null != root && root.TryGetValue(rootKey, out rows) ? rows as Dictionary<string, object> : null)
            ?? new Dictionary<string, object>();
        this.keys_ = this.rows_.Keys.ToArray();
    }

    public override Dictionary<string, object> get(string key)
    {
        object row;
        return null != key && this.rows_.TryGetValue(key, out row) ? row as Dictionary<string, object> : null;
    }
}
