using System;

namespace TORVATRA.Unity.Api
{
	/// <summary>
	/// A request seen without its response type.
	/// </summary>
	public interface ITorvatraRequest
	{
		TorvatraApi Api { get; }
	}

	public static class NetUtility
	{
		/// <summary>
		/// Escapes one path segment (e.g. "@me", "p1,p2") and appends it to the path with '/'.
		/// </summary>
		public static void AppendEncodedPath(UriBuilder uri, string segment)
		{
			uri.Path = uri.Path.TrimEnd('/') + "/" + Uri.EscapeDataString(segment);
		}
	}

	/// <summary>
	/// Thumbnail edge in pixels (the server takes 20 to 1024).
	/// </summary>
	public enum ThumbnailSize
	{
		Small = 48,
		Medium = 96,
		Large = 180,
		Huge = 320,
	}

	public enum UrlType
	{
		Pc,
		Mobile,
		Touch,
	}

	public enum UserTextStatus
	{
		Unchecked,
		Approved,
		Rejected,
	}

	public enum PaymentStatus
	{
		None,
		Ordered,
		Paid,
		Canceled,
	}
}
