using System.Collections.Generic;
using System.IO;
using UnityEngine;
using PMath;

/// <summary>
/// Loads asset bundles from Game/Data/bundles, where each is stored under its hashed file path, and
/// keeps them in AssetCache with one reference per delivered request. Only bundles listed in the
/// file table (assetbundle.json) load. A request is served in the next Update; group "" is the
/// default group.
/// </summary>
public class Loader : MonoBehaviour
{
	public delegate void Callback( string name, object result );

	public const string BUNDLE_FOLDER = "bundles";

	class Request
	{
		public int handle;
		public string groupName;
		public string fileName;
		public Callback callback;
	}

	static int handleCount_g;

	List<Request> requests_ = new List<Request>();

	void Awake()
	{
		var table = ServiceLocator<TableResources>.Instance.getTable( AssetBundleFileList.ROOT_KEY_NAME );
		object rows = null;
		if ( null != table )
		{
			table.TryGetValue( AssetBundleFileList.ROOT_KEY_NAME, out rows );
		}
		Singleton<AssetBundleFileList>.Instance.setup( rows as Dictionary<string, object> );
	}

	/// <summary>
	/// The bundle's stored name, the hex CRC32 of its file path; with isFullPath, its full path.
	/// </summary>
	public static string getHashFilePath( string fileName, bool isFullPath )
	{
		string hash = CRC32.compute( fileName ).ToString( "x8" );
		return isFullPath ? Path.Combine( Application.dataPath, BUNDLE_FOLDER, hash ) : hash;
	}

	/// <summary>
	/// Asks for a bundle; the callback gets the AssetBundle, or null when there is none.
	/// </summary>
	public int load( string groupName, string fileName, Callback callback )
	{
		var request = new Request { handle = ++handleCount_g, groupName = groupName, fileName = fileName, callback = callback };
		requests_.Add( request );
		return request.handle;
	}

	public void cancelRequest( string groupName, string fileName, int handle )
	{
		requests_.RemoveAll( r => r.handle == handle && r.groupName == groupName && r.fileName == fileName );
	}

	/// <summary>
	/// Gives back one request's reference; the bundle is unloaded when none is left.
	/// </summary>
	public void unload( string groupName, string fileName )
	{
		AssetCache cache = ServiceLocator<AssetCache>.Instance;
		bool isFind = true;
		AssetCache.Cache asset = cache.findCache( groupName, fileName, ref isFind );
		if ( null != asset && asset.release() )
		{
			cache.unload( groupName, fileName );
		}
	}

	void Update()
	{
		AssetCache cache = ServiceLocator<AssetCache>.Instance;
		// Requests made by the callbacks wait for the next frame; cancelled ones are gone from the list.
		for ( int n = requests_.Count; 0 < n && 0 < requests_.Count; --n )
		{
			Request r = requests_[0];
			requests_.RemoveAt( 0 );

			bool isFind = false;
			AssetCache.Cache asset = cache.findCache( r.groupName, r.fileName, ref isFind );
			if ( null == asset )
			{
				AssetBundle bundle = Singleton<AssetBundleFileList>.Instance.isExist( r.fileName ) ? AssetBundle.LoadFromFile( getHashFilePath( r.fileName, true ) ) : null;
				if ( null == bundle )
				{
					Debug.LogError( "asset bundle not found: " + r.fileName );
					r.callback( r.fileName, null );
					continue;
				}
				asset = cache.add( r.groupName, r.fileName, bundle );
			}
			asset.addRef();
			r.callback( r.fileName, asset.Bundle );
		}
	}
}
