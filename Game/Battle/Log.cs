/*
 * Gates Unity console logging behind a runtime flag and a compile symbol.
 */
using System.Diagnostics;

namespace Battle
{
	public static class Log
	{
		private static bool enable_g = true;
		public static bool Enable
		{
			get { return enable_g; }
			set { enable_g = value; }
		}

		/// <summary>
		/// Calls vanish, arguments included, unless DEBUG_LOG_ENABLE is defined.
		/// </summary>
		[Conditional( "DEBUG_LOG_ENABLE" )]
		public static void debug( object message )
		{
			if ( enable_g ) {
				UnityEngine.Debug.Log( message );
			}
		}
	}
}
