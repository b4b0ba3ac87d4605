/// <summary>
/// A member's own settings shared with the room (custom Photon type 76); it carries no field yet.
/// </summary>
public class MonolithPlayerSetting
{
	public static byte[] Serialize(object customobject)
	{
		return new byte[0];
	}

	public static object Deserialize(byte[] bytes)
	{
		return new MonolithPlayerSetting();
	}
}
