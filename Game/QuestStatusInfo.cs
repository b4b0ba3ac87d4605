/// <summary>
/// The player's status of one quest (open_status of the quest list).
/// </summary>
public class QuestStatusInfo
{
    public enum OpenStatus
    {
        LOCK,
        NON_CLEAR,
        SECRET,
    }

    public OpenStatus openStatus;
}
