using System.Collections.Generic;

/// <summary>
/// Loaded objects by key (file name + asset name); a later add under one key replaces the earlier.
/// </summary>
public class AssetLibrary<T>
{
	private Dictionary<string, T> assets_ = new Dictionary<string, T>();

	public void add( string key, T asset )
	{
		assets_[key] = asset;
	}

	public T find( string key )
	{
		T asset;
		assets_.TryGetValue( key, out asset );
		return asset;
	}
}
