//オブジェクトID（上位8bitが種別、下位24bitがユニークID）
public struct ObjID
{
	private int id_;

	public ObjID(OBJTYPE oType, int uID)
	{
		// Type goes in the top 8 bits and uID in the low 24, with any higher uID bits dropped; for
		// example, Enemy (3) with uID 0x010203 gives 0x03010203.
		id_ = ((int)oType & 0xFF) << 24 | uID & 0xFFFFFF;
	}

	public ObjID(int id)
	{
		id_ = id;
	}

	public static int calcUID3(byte uID0, byte uID1, byte uID2)
	{
		// Packs three bytes high to low into 24 bits, so (1, 2, 3) gives 0x010203; UID0/UID1/UID2
		// read them back.
		return (uID0 << 16 | uID1 << 8 | uID2) & 0xFFFFFF;
	}

	public static int calcUID2(byte uID0, short uID1)
	{
		// The ushort cast stops a negative short from sign-extending over uID0's bits, so -1
		// becomes 0xFFFF.
		return (uID0 << 16 | (ushort)uID1) & 0xFFFFFF;
	}

	public int Id { get{return id_;} set{id_ = value;} }

	[System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("ExRulesForStyleCop.MyCustomAnalyzer", "CR0080:MethodNameStyle")]
	public int ToInt()
	{
		return id_;
	}

	/// <summary>
	/// The 0xFF mask keeps the type correct even when the top bit makes id_ negative.
	/// </summary>
	public OBJTYPE Type { get{return (OBJTYPE)(id_ >> 24 & 0xFF);} }

	public int UniqueId { get{return id_ & 0xFFFFFF;} }

	public byte UID0 { get{return (byte)(id_ >> 16 & 0xFF);} }

	public byte UID1 { get{return (byte)(id_ >> 8 & 0xFF);} }

	public byte UID2 { get{return (byte)(id_ & 0xFF);} }

	public short UID { get{return (short)(id_ & 0xFFFF);} }

	public enum OBJTYPE : int
	{
		None = 0,
		Progress = 1,
		Player = 2,
		Enemy = 3,
	}
}
