namespace PMath
{
	/// <summary>
	/// 32-bit xorshift random numbers (a zero seed is replaced, as xorshift needs a non-zero state).
	/// </summary>
	public class Xorshift
	{
		private uint state_;

		public Xorshift( uint seed )
		{
			Seed = seed;
		}

		public uint Seed
		{
			set { state_ = 0 == value ? 2463534242u : value; }
		}

		/// <summary>
		/// A number in [min, max).
		/// </summary>
		public int range( int min, int max )
		{
			state_ ^= state_ << 13;
			state_ ^= state_ >> 17;
			state_ ^= state_ << 5;
			return max <= min ? min : min + (int)( state_ % (uint)( max - min ) );
		}
	}
}
