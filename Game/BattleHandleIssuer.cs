/// <summary>
/// Issues soldier handles: the pool index in the low bits and a serial above them, so a reused
/// slot gets a new handle.
/// </summary>
public class BattleHandleIssuer
{
	private const int indexBits_g = 10;
	private int serial_;

	public int issue( int index )
	{
		serial_ = ( serial_ + 1 ) & 0xFFFFF;
		return ( serial_ << indexBits_g ) | index;
	}

	/// <summary>
	/// The pool index a handle names, or -1 for a negative handle.
	/// </summary>
	public int handleToIndex( int handle )
	{
		return handle < 0 ? -1 : handle & ( ( 1 << indexBits_g ) - 1 );
	}
}
