/// <summary>
/// Texts and assets the screens share: system messages, window titles and texts (message ids
/// "&lt;window&gt;_title" and "&lt;window&gt;_text"), the plate icons.
/// </summary>
public static class UiHelper
{
    public static void setupPlateAssets()
    {
        SpriteResouceCache.Instance.loadSprites("item_icon.png");
    }

    public static string getSystemMessageText(string id)
    {
        return MessageTableAccessor.Instance.getMessage(id);
    }

    /// <summary>
    /// The message with the argument put in for its "{0}".
    /// </summary>
    public static string getSystemMessageText(string id, string argument)
    {
        return string.Format(MessageTableAccessor.Instance.getMessage(id), argument);
    }

    /// <summary>
    /// "×" and the number.
    /// </summary>
    public static string getMultiplied(string number)
    {
        return "×" + number;
    }

    public static string getWindowMessageTitle(string id)
    {
        return MessageTableAccessor.Instance.getMessage(id + "_title");
    }

    public static string getWindowMessageText(string id)
    {
        return MessageTableAccessor.Instance.getMessage(id + "_text");
    }
}
