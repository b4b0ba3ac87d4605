using System.Collections.Generic;

//--------------------------------
// @file AssetBundleFileList.cs
// @date:2015-09-15
// @desc AssetBundle ファイルパステーブル
//--------------------------------
/// <summary>
/// AssetBundle ファイルパステーブル
/// </summary>
public class AssetBundleFileList : JsonTableAccessorCore
{
	const string	TABLE_FILENAME	= "assetbundle.json";	//!< ファイルパステーブルのファイル
	public const string ROOT_KEY_NAME = "assetbundle";		//!< ルートキー

	//! constructor
	public AssetBundleFileList() {}

	// //////////////////////////////////////////
	// private
	// //////////////////////////////////////////
	/// <summary>
	/// テーブルキー名取得
	/// </summary>
	/// <param name="key">アクセスキー</param>
	/// <returns>テーブルキー名</returns>
	string	getKeyName( string key )
	{
		// Entries are stored under hashed paths, so raw keys are hashed here before lookup.
		return Loader.getHashFilePath( key, false );
	}

	// //////////////////////////////////////////
	// public
	// //////////////////////////////////////////
	/// <summary>
	/// テーブルセットアップ
	/// </summary>
	/// <param name="table">デコード形式テーブルデータ</param>
	public void setup( Dictionary<string, object> table )
	{
		var dic	= new Dictionary<string, object>();
		// Wrapped under one root key because the base accessor resolves paths from that root.
		dic.Add( ROOT_KEY_NAME, table );
		reset( dic, ROOT_KEY_NAME );
	}
	public override Dictionary<string, object> get( string key )
	{
		return base.get( getKeyName( key ) );
	}

	/// <summary>
	/// ファイル名取得
	/// </summary>
	/// <param name="key">アクセスキー</param>
	/// <returns>ファイル名</returns>
	public string	getName( string key )
	{
		var dic	= get( key );
		// Throws if an entry exists without "name"; only a missing entry gives an empty string.
		return dic == null ? string.Empty : (string)dic[ "name" ];
	}

	/// <summary>
	/// ファイルのハッシュ値取得
	/// </summary>
	/// <param name="key">アクセスキー</param>
	/// <returns>ハッシュ値</returns>
	public uint		getHash( string key )
	{
		var dic	= get( key );
		// Decoded numbers come as double, so they are unboxed to double before narrowing; a
		// missing entry gives 0.
		return dic == null ? 0 : (uint)(double)dic[ "hash" ];
	}

	/// <summary>
	/// AssetBundleのバージョン取得
	/// </summary>
	/// <param name="key">アクセスキー</param>
	/// <returns>バージョン</returns>
	public int		getVersion( string key )
	{
		var dic	= get( key );
		return dic == null ? 0 : (int)(double)dic[ "ver" ];
	}

	/// <summary>
	/// 存在チェック
	/// </summary>
	/// <param name="key">アクセスキー</param>
	/// <returns>存在するか</returns>
	public bool	isExist( string key )
	{
		// True only when the hashed key is present in the table.
		return null != get( key );
	}
}
