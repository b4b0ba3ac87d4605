using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loaded asset bundles by group and file, each with the count of the requests that use it.
/// </summary>
public class AssetCache
{
	public class Cache
	{
		public Cache( AssetBundle bundle )
		{
			Bundle = bundle;
		}

		public AssetBundle Bundle { get; private set; }
		public int RefCount { get; private set; }

		public void addRef()
		{
			++RefCount;
		}

		/// <summary>
		/// Drops one reference; true when none is left.
		/// </summary>
		public bool release()
		{
			return 0 >= --RefCount;
		}
	}

	private Dictionary<string, Cache> caches_ = new Dictionary<string, Cache>();

	/// <summary>
	/// The loaded bundle of group/file, or null. The lookup takes no reference: isFind is the
	/// caller's flag that it already holds one, and stays as given.
	/// </summary>
	public Cache findCache( string groupName, string fileName, ref bool isFind )
	{
		Cache cache;
		return caches_.TryGetValue( groupName + "/" + fileName, out cache ) ? cache : null;
	}

	public Cache add( string groupName, string fileName, AssetBundle bundle )
	{
		var cache = new Cache( bundle );
		caches_[groupName + "/" + fileName] = cache;
		return cache;
	}

	/// <summary>
	/// Unloads the bundle whatever its count; the assets loaded from it stay usable.
	/// </summary>
	public void unload( string groupName, string fileName )
	{
		string key = groupName + "/" + fileName;
		Cache cache;
		if ( caches_.TryGetValue( key, out cache ) )
		{
			cache.Bundle.Unload( false );
			caches_.Remove( key );
		}
	}
}
