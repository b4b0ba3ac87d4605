/// <summary>
/// A master table loaded by name through TableResources; the file's root key is the table name.
/// </summary>
public class TableAccessor : JsonTableAccessorCore
{
    protected TableAccessor(string tableName)
    {
        setUpTable(tableName);
    }

    protected void setUpTable(string tableName)
    {
        reset(ServiceLocator<TableResources>.Instance.getTable(tableName), tableName);
    }
}
