/// <summary>
/// The texts shown before the master tables are read, from the app's resources
/// ("resources_message" table, field "text"). An unknown id gives the id itself.
/// </summary>
public class ResourcesMessageTableAccessor : TableAccessor
{
    protected ResourcesMessageTableAccessor() : base("resources_message")
    {
    }

    public string getMessage(string id)
    {
        return null == get(id) ? id : getString(id, "text");
    }
}
