/*
 * Exception type with the three standard constructors for reporting initialization failures.
 */
using System;

namespace TORVATRA.Unity
{
	public class InitializationException : Exception
	{
		public InitializationException() { }
		public InitializationException(string message) : base(message) { }
		public InitializationException(string message, Exception innerException) : base(message, innerException) { }
	}
}
