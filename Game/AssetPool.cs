/*
 * Keeps loaded textures and model text assets in two dictionaries, each keyed by the CRC32 of the
 * asset name, so a name maps to at most one registered asset of each kind. Assets arrive either
 * synchronously through SceneResources or asynchronously through AsyncAssetLoader callbacks. Both
 * paths end in the private load overloads, which reject duplicates, pass the asset to the
 * E2dCoreBinder singleton when it exists, and then store it. Removal runs the other way: unbind
 * from the binder, unload the Unity asset, then drop the entry. Once clear has run, the pool is
 * marked destroyed; later calls log an error but still run, and late async callbacks unload what
 * they receive.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using PMath;


public class AssetPool
{
	/** テクスチャリスト */
	private Dictionary<uint, Texture2D> texturePool_;
	/** モデルリスト */
	private Dictionary<uint, TextAsset > modelPool_;
	/// <summary>
	/// Set by clear and never reset. Pending async callbacks read it to unload assets that arrive
	/// after teardown, and checkDestroyed reads it to flag any use after clear.
	/// </summary>
	private bool   isDestroyed_;

	/// <summary>
	/// コンストラクタ。
	/// </summary>
	public AssetPool()
	{
		texturePool_  = new Dictionary<uint, Texture2D>();
		modelPool_ = new Dictionary<uint, TextAsset>();
	}
	
	/// <summary>
	/// 登録モデルの削除。
	/// </summary>
	public void clear()
	{
		// A second clear returns here, so the binder is cleared and the assets are unloaded at
		// most once.
		if (isDestroyed_)
		{
			return;
		}
		// エンジンが生成済みの場合、リソースをアンバインドする
		E2dCoreBinder binder = Singleton<E2dCoreBinder>.InstanceOrNull;
		if (binder != null)
		{
			// The binder is cleared first, before any of the assets it was given through
			// addTexture and addModel are unloaded.
			binder.clear();
		}
		
		// モデルの破棄
		foreach (var pair in texturePool_)
		{
			Resources.UnloadAsset(pair.Value);
		}
		foreach (var pair in modelPool_)
		{
			Resources.UnloadAsset(pair.Value);
		}
		
		// AssetPoolの破棄
		texturePool_.Clear();
		modelPool_.Clear();
		// From here on, checkDestroyed logs on every call and async callbacks discard their
		// results.
		isDestroyed_ = true;
	}
	
	/// <summary>
	/// モデル、テクスチャの読み込み
	/// </summary>
	/// <param name="modelName">モデル名</param>
	/// <param name="textureName">テクスチャ名</param>
	/// <returns>読み込み開始成功したらtrue</returns>
	public bool load(string modelName, string textureName)
	{
		checkDestroyed();
		bool res = false;
		// 作成済みのものがあったら、何もしない
		uint textureHash = CRC32.compute(textureName);
		if (texturePool_.ContainsKey(textureHash) == false)
		{
			// The texture's registration result is discarded, and a missing texture only logs
			// inside the overload; only the model outcome decides the return value.
			load(SceneResources.load<Texture2D>(textureName + ".png"));
		}
		else
		{
			Debug.Log("texture is already registered. " + textureName);
		}
		
		uint modelHash = CRC32.compute(modelName);
		if (modelPool_.ContainsKey(modelHash) == false)
		{			
			// res stays false when the model was already pooled, when the resource was not found,
			// or when the loaded asset's name hashes to an existing entry, even if a texture was
			// newly registered above.
			res = load(SceneResources.load<TextAsset>(modelName + ".bytes"));
		}
		else
		{
			Debug.Log("model is already registered. " + modelName);
		}
		return res;
	}
	
	/// <summary>
	/// モデルアセットの登録。
	/// </summary>
	/// <param name="asset">登録アセット</param>
	/// <returns>新規登録ならtrue。</returns>
	private bool load(Texture2D asset)
	{
		checkDestroyed();
		if (null == asset)
		{
			Debug.LogError("texture asset is null");
			return false;
		}
		
		// 作成済みのものがあったら、何もしない
		uint nameHash = CRC32.compute(asset.name);
		if (texturePool_.ContainsKey(nameHash))
		{
			return false;
		}
		
		// E2DTextureEngineが生成済みの場合、登録の反映を行なう
		if (Singleton<E2dCoreBinder>.Valid)
		{
			Singleton<E2dCoreBinder>.InstanceOrNull.addTexture(asset);
		}

		// Poolに保持
		texturePool_.Add(nameHash, asset);

		return true;
	}
	
	/// <summary>
	/// モデルアセットの登録。
	/// </summary>
	/// <param name="asset">登録アセット</param>
	/// <returns>新規登録ならtrue。</returns>
	private bool load(TextAsset asset)
	{
		checkDestroyed();
		if (null == asset)
		{
			Debug.LogError("text asset is null");
			return false;
		}
		
		// 作成済みのものがあったら、何もしない
		uint nameHash = CRC32.compute(asset.name);
		if (modelPool_.ContainsKey(nameHash))
		{
			return false;
		}
		
		// E2DModelEngineが生成済みの場合、登録の反映を行なう
		if (Singleton<E2dCoreBinder>.Valid)
		{
			Singleton<E2dCoreBinder>.InstanceOrNull.addModel(asset);
		}

		// Poolに保持
		modelPool_.Add(nameHash, asset);
		
		return true;
	}

	/// <summary>
	/// 指定したモデルのロードを行っているかを調べる。
	/// </summary>
	/// <param name="modelName">調べるアセット名</param>
	/// <returns>ロード済みならtrue。</returns>
	public bool isLoadModel(string modelName)
	{
		checkDestroyed();
		bool res = false;
		uint modelHash = CRC32.compute(modelName);
		// modelName must lack its final extension, for example "abc.gmbnrf" and not
		// "abc.gmbnrf.bytes", to match the key loadAsset computes with
		// GetFileNameWithoutExtension.
		if (modelPool_.ContainsKey(modelHash))
		{
			Debug.Log ("model is already registered.");
			res = true;
		}
		return res;
	}
	
	/// <summary>
	/// 指定したテクスチャのロードを行っているかを調べる。
	/// </summary>
	/// <param name="textureName">調べるテクスチャ名</param>
	/// <returns>ロード済みならtrue。</returns>
	public bool isLoadTexture(string textureName)
	{
		checkDestroyed();
		bool res = false;
		uint textureHash = CRC32.compute(textureName);
		if (texturePool_.ContainsKey(textureHash))
		{
			Debug.Log("texture is already registered.");
			res = true;
		}
		return res;
	}

	/// <summary>
	/// モデルの破棄要求。
	/// </summary>
	/// <param name="modelName">破棄要求アセット名</param>
	public bool removeModel(string modelName)
	{
		checkDestroyed();
		E2dCoreBinder binder = Singleton<E2dCoreBinder>.InstanceOrNull;
		// Without a binder nothing is removed and false is returned, even when the model is in the
		// pool.
		if (binder == null)
		{
			return false;
		}
		bool res = false;
		uint modelHash = CRC32.compute(modelName);
		if (modelPool_.ContainsKey(modelHash))
		{
			// アンバインドする
			binder.removeModel(modelHash);
			// The binder is addressed by the same hash key the pool uses, and the pool entry is
			// dropped only after the asset is unloaded.
			Resources.UnloadAsset(modelPool_[modelHash]);
			modelPool_.Remove(modelHash);
			res = true;
		}
		return res;
	}
	
	/// <summary>
	/// テクスチャの破棄要求。
	/// </summary>
	/// <param name="textureName">破棄要求テクスチャ名</param>
	public bool removeTexture(string textureName)
	{
		checkDestroyed();
		E2dCoreBinder binder = Singleton<E2dCoreBinder>.InstanceOrNull;
		if (binder == null)
		{
			return false;
		}
		bool res = false;
		uint textureHash = CRC32.compute(textureName);
		if (texturePool_.ContainsKey(textureHash))
		{
			// アンバインドする
			binder.removeTexture(textureHash);
			Resources.UnloadAsset(texturePool_[textureHash]);
			texturePool_.Remove(textureHash);
			res = true;
		}
		return res;
	}

	/// <summary>
	/// アセットの読み込みを行うかどうか。
	/// </summary>
	/// <param name="isBustUp">バストアップ画像を使用するかどうか。</param>
	/// <returns>読み込みを行うならtrue</returns>
	public bool loadAsset(string unitId, bool isBustUp = true)
	{
		checkDestroyed();
		
		bool res = false;
		string textureName;
		string modelName;
		string assetName;
        string faceName = null;
        string bustUpName = null;
		
		// ユニットタイプ判定
		if (unitId.StartsWith("soldier"))
		{
			// 自軍兵士アセットの読み込み
			SoldierTableAccessor accessor = Singleton<SoldierTableAccessor>.Instance;
			textureName = accessor.getModel(unitId) + "_1tex.png";
			modelName   = accessor.getModel(unitId) + ".gmbnrf.bytes";
			assetName   = AssetPathConverter.convertUnity3dUrl(accessor.getAsset(unitId));
			// Only soldiers get a face texture and, optionally, a bust-up texture. For other units
			// faceName and bustUpName stay null, and those steps are skipped below.
			faceName    = accessor.getModel(unitId) + "_2.png";
			//	バストアップ画像をダミー画像にするかどうか
			if (isBustUp) {
				bustUpName = accessor.getModel (unitId) + "_3.png";
			}
		}
		else if (unitId.StartsWith("enemy_raid"))
		{
			// 敵軍兵士アセットの読み込み
			Raid_EnemyTableAccessor accessor = Singleton<Raid_EnemyTableAccessor>.Instance;
			textureName = accessor.getModel(unitId) + "_1tex.png";
			modelName   = accessor.getModel(unitId) + ".gmbnrf.bytes";
			assetName   = AssetPathConverter.convertUnity3dUrl(accessor.getAsset(unitId));
		}
		else if (unitId.StartsWith("enemy"))
		{
			// 敵軍兵士アセットの読み込み
			EnemyTableAccessor accessor = Singleton<EnemyTableAccessor>.Instance;
			textureName = accessor.getModel(unitId) + "_1tex.png";
			modelName   = accessor.getModel(unitId) + ".gmbnrf.bytes";
			assetName   = AssetPathConverter.convertUnity3dUrl(accessor.getAsset(unitId));
		}
		else
		{
			// 戦車アセットの読み込み
			Tank_PartsTableAccessor accessor = Singleton<Tank_PartsTableAccessor>.Instance;
			textureName = accessor.getModel(unitId) + "_1tex.png";
			modelName   = accessor.getModel(unitId) + ".gmbnrf.bytes";
			assetName   = AssetPathConverter.convertUnity3dUrl(accessor.getModelAsset(unitId));
		}
		// まず、テクスチャを確認
		AsyncAssetLoader assetLoader = ServiceLocator<AsyncAssetLoader>.InstanceOrNull;
		// Keys drop only the last extension. For model "abc", "abc_1tex.png" hashes as "abc_1tex"
		// and "abc.gmbnrf.bytes" as "abc.gmbnrf", the same names isSoldierLoaded and the other
		// checks build.
		uint textureHash = CRC32.compute(System.IO.Path.GetFileNameWithoutExtension(textureName));
		// The pool is checked when the request is made, so a second call before the first callback
		// fires issues another request; the private load overload then rejects the duplicate by
		// name.
		if (texturePool_.ContainsKey(textureHash))
		{
			Debug.LogError("texture is already registered. " + textureName);
		}
		else
		{
			assetLoader.load(assetName, textureName, string.Empty, delegate(Texture2D texture) 
			{
				// The callback may run after clear; in that case the texture is unloaded instead
				// of being pooled.
				if (isDestroyed_)
				{
					Resources.UnloadAsset(texture);
					return;
				}
				if (null != texture)
				{
					load(texture);
				}
				else
				{
					Debug.LogError("texture asset is null: " + textureName);
				}
			});
			// res becomes true if at least one of the up to four requests is issued, not when any
			// asset has arrived.
			res = true;
		}
		
		uint modelHash = CRC32.compute(System.IO.Path.GetFileNameWithoutExtension(modelName));
		if (modelPool_.ContainsKey(modelHash))
		{
			Debug.LogError("model is already registered. " + modelName);
		}
		else
		{
			assetLoader.load(assetName, modelName, string.Empty, delegate(TextAsset model)
			{
				if (isDestroyed_)
				{
					Resources.UnloadAsset(model);
					return;
				}
				if (null != model)
				{
					load(model);
				}
				else
				{
					Debug.LogError("model asset is null: " + modelName);
				}
			});
			res = true;
		}

		// 顔テクスチャ
		if (null != faceName)
		{
			uint faceHash = CRC32.compute(System.IO.Path.GetFileNameWithoutExtension(faceName));
			if (texturePool_.ContainsKey(faceHash))
			{
				Debug.LogError("texture is already registered. " + faceName);
			}
			else
			{
				assetLoader.load(assetName, faceName, string.Empty, delegate(Texture2D texture) 
				{
					if (isDestroyed_)
					{
						Resources.UnloadAsset(texture);
						return;
					}
					if (null != texture)
					{
						load(texture);
					}
					else
					{
						Debug.LogError("texture asset is null: " + faceName);
					}
				});
				res = true;
			}
		}

		//	バストアップ画像
		if( bustUpName != null ) {
			uint bustUpHash = CRC32.compute( System.IO.Path.GetFileNameWithoutExtension( bustUpName ) );
			if( texturePool_.ContainsKey( bustUpHash ) ) {
				Debug.LogError( "texture is already registered. " + bustUpName );
			}
			else {
				assetLoader.load( assetName, bustUpName, string.Empty, delegate ( Texture2D texture ) {
					if( isDestroyed_ ) {
						Resources.UnloadAsset( texture );
						return;
					}
					if( null != texture ) {
						load( texture );
					}
					else {
						Debug.LogError( "texture asset is null: " + bustUpName );
					}
				} );
				res = true;
			}
		}

		return res;
	}
	
	/// <summary>
	/// ファイル名からテクスチャを探す。
	/// </summary>
	public Texture2D getTexture2D(string name)
	{
		checkDestroyed();
		
		uint textureHash = CRC32.compute(name);
		// The name is hashed as given, so pass it without an extension, such as "abc_1tex". The
		// result is null when nothing is pooled under that key, which includes every name after
		// clear.
		if (texturePool_.ContainsKey(textureHash))
		{
			return texturePool_[textureHash];
		}
		return null;
	}

	/// <summary>
	/// 自軍兵士アセットロード関数。
	/// </summary>
	public void asyncLoadSoldierAsset(string soldierId, BitArray flags, int flagMap)
	{
		checkDestroyed();
		SoldierTableAccessor accessor = Singleton<SoldierTableAccessor>.Instance;
		string model = accessor.getModel(soldierId);
		string textureName = model + "_1tex.png";
		string modelName   = model + ".gmbnrf.bytes";
		// The bundle path is derived from soldierId itself, whereas loadAsset takes it from the
		// table's getAsset entry.
		string assetName   = AssetPathConverter.convertUnity3dUrl(soldierId);
		
		asyncLoadAsset(assetName, textureName, modelName, flags, flagMap);
	}
	
	/// <summary>
	/// 戦車アセットロード関数。
	/// </summary>
	public void asyncLoadTankAsset(string tankPartsId, BitArray flags, int flagMap)
	{
		checkDestroyed();
		Tank_PartsTableAccessor accessor = Singleton<Tank_PartsTableAccessor>.Instance;
		string assetName   = AssetPathConverter.convertUnity3dUrl(accessor.getModelAsset(tankPartsId));
		string model       = accessor.getModel(tankPartsId);
		string textureName = model + "_1tex.png";
		string modelName   = model + ".gmbnrf.bytes";
		
		asyncLoadAsset(assetName, textureName, modelName, flags, flagMap);
	}

	/// <summary>
	/// アセットロード関数。
	/// </summary>
	public void asyncLoadAsset(string assetName, string textureName, string modelName, BitArray flags, int flagMap)
	{
		checkDestroyed();
		// まず、テクスチャを確認
		AsyncAssetLoader assetLoader = ServiceLocator<AsyncAssetLoader>.Instance;
		uint textureHash = CRC32.compute(System.IO.Path.GetFileNameWithoutExtension(textureName));
		// If the texture is already pooled, no request is made and this call never sets
		// flags[flagMap]. A caller waiting on the flag needs another check, such as
		// isSoldierLoaded or isTankLoaded.
		if (texturePool_.ContainsKey(textureHash) == false)
		{
			assetLoader.load(assetName, textureName, string.Empty, delegate(Texture2D texture) 
			{
				if (isDestroyed_)
				{
					Resources.UnloadAsset(texture);
					return;
				}
				if (null != texture)
				{
					load(texture);
				}
				// Set even when the texture came back null, so the bit marks completion, not
				// success. It stays unset if the pool was cleared first.
				flags.Set(flagMap, true);
			});
		}
		
		uint modelHash = CRC32.compute(System.IO.Path.GetFileNameWithoutExtension(modelName));
		if (modelPool_.ContainsKey(modelHash) == false)
		{
			assetLoader.load(assetName, modelName, string.Empty, delegate(TextAsset model)
			{
				if (isDestroyed_)
				{
					Resources.UnloadAsset(model);
					return;
				}
				if (null != model)
				{
					load(model);
				}
				// The model uses the next bit: with flagMap 4, the texture sets bit 4 and the
				// model bit 5. flagMap + 1 must be below flags.Length, or BitArray.Set throws.
				flags.Set(flagMap + 1, true);
			});
		}
	}

	/// <summary>
	/// 自軍兵士アセットの破棄。
	/// </summary>
	public void removeSoldierAsset(string soldierId)
	{
		checkDestroyed();

		SoldierTableAccessor accessor = Singleton<SoldierTableAccessor>.Instance;
		string assetName   = AssetPathConverter.convertUnity3dUrl(soldierId);
		string model       = accessor.getModel(soldierId);
		// The names omit the last extension to match the pool keys, and the same bare names are
		// passed to removeAssetBundle.
		string textureName = model + "_1tex";
		string modelName   = model + ".gmbnrf";
		
		removeTexture(textureName);
		removeModel(modelName);
		// The binder's register is invoked once, after both removals, not once per removal.
		if (Singleton<E2dCoreBinder>.Valid) {
			Singleton<E2dCoreBinder>.InstanceOrNull.register();
		}
		
		// Runs whether or not removeTexture and removeModel found an entry or had a binder to work
		// with.
		ServiceLocator<AsyncAssetLoader>.Instance.removeAssetBundle(assetName, new string[] {textureName, modelName} );
	}
	
	/// <summary>
	/// 戦車アセットの破棄。
	/// </summary>
	public void removeTankPartsAsset(string tankPartsId)
	{
		checkDestroyed();
		
		Tank_PartsTableAccessor accessor = Singleton<Tank_PartsTableAccessor>.Instance;
		string assetName   = AssetPathConverter.convertUnity3dUrl(accessor.getModelAsset(tankPartsId));
		string model       = accessor.getModel(tankPartsId);
		string textureName = model + "_1tex";
		string modelName   = model + ".gmbnrf";
		
		removeTexture(textureName);
		removeModel(modelName);
		
		if (Singleton<E2dCoreBinder>.Valid) {
			Singleton<E2dCoreBinder>.InstanceOrNull.register();
		}

		ServiceLocator<AsyncAssetLoader>.Instance.removeAssetBundle(assetName, new string[] {textureName, modelName} );
	}
	
	/// <summary>
	/// 自軍兵士のロード判定。
	/// </summary>
	/// <returns>ロード済みならtrue</returns>
	public bool isSoldierLoaded(string soldierId)
	{
		checkDestroyed();
		SoldierTableAccessor accessor = Singleton<SoldierTableAccessor>.Instance;
		
		string model        = accessor.getModel(soldierId);
		string textureName  = model + "_1tex";
		string modelName    = model + ".gmbnrf";
		bool   isAllLoaded = true;
		
		// Unlike &&, &= evaluates both sides, so both lookups always run and each may log.
		isAllLoaded &= isLoadTexture(textureName);
		isAllLoaded &= isLoadModel(modelName);
		
		return isAllLoaded;
	}
	
	/// <summary>
	/// 戦車のロード判定。
	/// </summary>
	/// <returns>ロード済みならtrue</returns>
	public bool isTankLoaded(string tankPartsId)
	{
		checkDestroyed();
		Tank_PartsTableAccessor accessor = Singleton<Tank_PartsTableAccessor>.Instance;
		
		string model       = accessor.getModel(tankPartsId);
		string textureName = model + "_1tex";
		string modelName   = model + ".gmbnrf";
		bool isAllLoad     = true;
		
		isAllLoad &= isLoadTexture(textureName);
		isAllLoad &= isLoadModel(modelName);
		
		return isAllLoad;
	}
	
	/// <summary>
	/// 自軍兵士のロード判定。
	/// </summary>
	/// <returns>ロード済みならtrue</returns>
	public bool isSoldierNameLoaded(string soldierId)
	{
		checkDestroyed();
		SoldierTableAccessor accessor = Singleton<SoldierTableAccessor>.Instance;
		
		string model        = accessor.getModel(soldierId);
		string textureName  = model + "_1tex";
		string modelName    = model + ".gmbnrf";
		bool   isAllLoaded = true;
		
		// Same test as isSoldierLoaded: the texture and model keys built from the soldier table
		// must both be pooled.
		isAllLoaded &= isLoadTexture(textureName);
		isAllLoaded &= isLoadModel(modelName);
		
		return isAllLoaded;
	}
	
	/// <summary>
	/// 戦車のロード判定。
	/// </summary>
	/// <returns>ロード済みならtrue</returns>
	public bool isTankNameLoaded(string tankPartsId)
	{
		checkDestroyed();
		Tank_PartsTableAccessor accessor = Singleton<Tank_PartsTableAccessor>.Instance;
		
		string model       = accessor.getModel(tankPartsId);
		string textureName = model + "_1tex";
		string modelName   = model + ".gmbnrf";
		bool isAllLoad     = true;
		
		isAllLoad &= isLoadTexture(textureName);
		isAllLoad &= isLoadModel(modelName);
		
		return isAllLoad;
	}
	
	/// <summary>
	/// 敵兵のロード判定。
	/// </summary>
	/// <returns>ロード済みならtrue</returns>
	public bool isEnemyNameLoaded(string soldierId)
	{
		checkDestroyed();
		// Reads EnemyTableAccessor, so a raid enemy id belongs with isRaidEnemyNameLoaded,
		// matching the prefix split in loadAsset.
		EnemyTableAccessor accessor = Singleton<EnemyTableAccessor>.Instance;
		
		string model        = accessor.getModel(soldierId);
		string textureName  = model + "_1tex";
		string modelName    = model + ".gmbnrf";
		bool   isAllLoaded = true;
		
		isAllLoaded &= isLoadTexture(textureName);
		isAllLoaded &= isLoadModel(modelName);
		
		return isAllLoaded;
	}
	
	/// <summary>
	/// 敵レイド兵のロード判定。
	/// </summary>
	/// <returns>ロード済みならtrue</returns>
	public bool isRaidEnemyNameLoaded(string soldierId)
	{
		checkDestroyed();
		Raid_EnemyTableAccessor accessor = Singleton<Raid_EnemyTableAccessor>.Instance;
		
		string model        = accessor.getModel(soldierId);
		string textureName  = model + "_1tex";
		string modelName    = model + ".gmbnrf";
		bool   isAllLoaded = true;
		
		isAllLoaded &= isLoadTexture(textureName);
		isAllLoaded &= isLoadModel(modelName);
		
		return isAllLoaded;
	}

	private void checkDestroyed()
	{
		// Only logs. The caller goes on with the dictionaries emptied by clear, so lookups return
		// false or null, and synchronous loads can still register new entries.
		if (isDestroyed_)
		{
			Debug.LogError("解放済みのAssetPoolへのアクセスが発生しました");
		}
	}
}
