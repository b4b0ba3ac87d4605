using ExitGames.Client.Photon;

/// <summary>
/// The battle rules the room master shares (custom Photon type 82).
/// </summary>
public class MonolithRuleSetting
{
	public int	MissionId;

	public static byte[] Serialize(object customobject)
	{
		byte[] bytes = new byte[4];
		int index = 0;
		Protocol.Serialize(((MonolithRuleSetting)customobject).MissionId, bytes, ref index);
		return bytes;
	}

	public static object Deserialize(byte[] bytes)
	{
		MonolithRuleSetting value = new MonolithRuleSetting();
		int index = 0;
		Protocol.Deserialize(out value.MissionId, bytes, ref index);
		return value;
	}
}
