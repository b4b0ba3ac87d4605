/// <summary>
/// Message texts by id ("message" table, field "text"). An unknown id gives the id itself.
/// </summary>
public class MessageTableAccessor : TableAccessor
{
    public static MessageTableAccessor Instance
    {
        get { return Singleton<MessageTableAccessor>.Instance; }
    }

    protected MessageTableAccessor() : base("message")
    {
    }

    public string getMessage(string id)
    {
        return null == get(id) ? id : getString(id, "text");
    }
}
