/*
 * Gives subclasses typed reads of one field of one row: get finds the row, getValue picks the
 * field, and the typed getters return an empty string, 0, false or an empty list in place of a
 * missing value.
 */
using System.Collections.Generic;

/// <summary>
/// Row access to one table: row keys in file order and typed field getters.
/// </summary>
public abstract class TableAccessorCore
{
    private static readonly string[] noKeys_g = new string[0];

    /// <summary>
    /// Empty unless a subclass overrides it; Count follows it.
    /// </summary>
    public virtual string[] Keys
    {
        get { return noKeys_g; }
    }

    public int Count
    {
        get { return Keys.Length; }
    }

    /// <summary>
    /// The row of the key, or null.
    /// </summary>
    public abstract Dictionary<string, object> get(string key);

    protected object getValue(string key, string field)
    {
        var row = get(key);
        object value;
        return null != row && row.TryGetValue(field, out value) ? value : null;
    }

    protected string getString(string key, string field)
    {
        var value = getValue(key, field);
        return null == value ? string.Empty : value.ToString();
    }

    protected double getNumber(string key, string field)
    {
        var value = getValue(key, field);
        // Other values, such as a long or the string "1.5", go through Convert in invariant
        // culture, and one it cannot read throws.
        return value is double ? (double)value : (null == value ? 0.0 : System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture));
    }

    protected bool getBool(string key, string field)
    {
        var value = getValue(key, field);
        // A non-bool is read as a number, so a missing field or 0 gives false, and 2 gives true.
        return value is bool ? (bool)value : 0.0 != getNumber(key, field);
    }

    protected List<object> getList(string key, string field)
    {
        return getValue(key, field) as List<object> ?? new List<object>();
    }
}
