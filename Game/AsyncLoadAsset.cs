/*
 * Loads one asset of type T from a bundle and hands it to a callback, reusing earlier work where
 * it can. load first looks for a copy in AssetLibrary<T>, but only when AssetCache has an entry
 * for the file. Otherwise it asks Loader for the bundle. When the bundle arrives, the request
 * joins a holder that is already loading the same file and asset. Failing that, on a later
 * CallbackQueue tick, it creates an AsyncLoadAssetHolder that loads the asset in a coroutine. The
 * holder gathers every waiting callback in its Parameter, calls them once the asset is ready, and
 * destroys itself.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;


#region Temporary

/// <summary>
/// アセットの非同期ロード
/// </summary>
public class AsyncLoadAsset<T>
{
    // Prop

    private static AssetLibrary<T> AssetLibrary
    {
        // Per-type store shared by every AsyncLoadAsset<T> of the same T; filled after a load and
        // read by extractCache.
        get { return Singleton<AssetLibrary<T>>.Instance; }
    }
    /// <summary>
    /// Holders keyed by file and asset name and shared across all T, so two requests for the same
    /// pair can share one load.
    /// </summary>
    private static AssetLibrary<AsyncLoadAssetHolder> HolderLibrary
    {
        get { return Singleton<AssetLibrary<AsyncLoadAssetHolder>>.Instance; }
    }

    /// <summary>
    /// Set by setAssetCallback when the asset is delivered; clear unloads the file from Loader only
    /// while it is set.
    /// </summary>
    private bool isLoaded_;
    /// <summary>
    /// Handle of the pending Loader request, -1 when there is none.
    /// </summary>
    private int loadHandle_ = -1;
    /// <summary>
    /// Handle of this request's callback inside the holder's Parameter, so cancel removes only this
    /// one callback.
    /// </summary>
    private int assetLoadHandle_ = -1;

    /// <summary>
    /// Weak, so this object does not keep the holder alive; the holder destroys its own GameObject
    /// after calling back.
    /// </summary>
    private WeakReference holder_;

    private T asset_ = default(T);
    private string fileName_ = string.Empty;
    private string assetName_ = string.Empty;
    private string groupName_ = string.Empty;

    public T Asset
    {
        get { return asset_; }
    }

    public string FileName
    {
        get { return fileName_; }
    }

    public string AssetName
    {
        get { return assetName_; }
    }

    public string GroupName
    {
        get { return groupName_; }
    }

    public void load( string fileName, string assetName, string groupName, bool isAsync, AsyncLoadAssetHolder.Callback in_callback )
    {
        // Resets any earlier request on this instance, cancelling it and unloading its file if it
        // had loaded.
        clear();

        // setAssetCallback comes first in the multicast delegate, so asset_ and isLoaded_ are set
        // before the caller's callback runs.
        AsyncLoadAssetHolder.Callback callback = setAssetCallback;
        callback += in_callback;
        
        fileName_ = fileName;
        assetName_ = assetName;
        groupName_ = groupName;        

        isLoaded_ = false;

        // On a hit, the callback fires inside load and no Loader request is made.
        if ( extractCache(fileName_, assetName_, groupName, callback) )
        {
            return;
        }
        
        Loader loader = ServiceLocator<Loader>.Instance;
        loadHandle_ = loader.load( groupName_, fileName_, delegate( string name, object result )
        {
            AssetBundle bundle = result as AssetBundle;
            // A result that is not an AssetBundle ends the request with no callback.
            if ( null == bundle )
            {
                return;
            }
                        
            // If a holder for the same file and asset is still loading, this request only adds its
            // callback to it.
            if ( extractAssetLoad( fileName, assetName, groupName, callback ) )
            {
                return;
            }

            // Callbackキューに積んで次フレームで呼ばれるようにする
            CallbackQueue queue = ServiceLocator<CallbackQueue>.Instance;
            queue.add( delegate()
            {
                // cancel resets loadHandle_ to -1, so a request cancelled between the bundle's
                // arrival and this queued step creates no holder.
                if ( -1 >= loadHandle_ )
                {
                    return;
                }
                
                // The holder's Awake runs inside AddComponent, so the holder is counted and
                // IsValid is true before Param is set.
                AsyncLoadAssetHolder holder = (new GameObject()).AddComponent<AsyncLoadAssetHolder>();
                // Registered before loading, so extractAssetLoad in other requests can find the
                // holder while it works.
                HolderLibrary.add( createKey(fileName_, assetName_), holder );
                holder.Param = new AsyncLoadAssetHolder.Parameter( assetName_, bundle, typeof( T ), isAsync );
                
                assetLoadHandle_ = holder.Param.addCallback( delegate( object asset )
                {
                    // The loaded asset goes into the library, so later requests find it in extractCache.
                    if ( null != asset )
                    {
                        AssetLibrary.add( createKey(fileName, assetName), (T) asset );
                    }
                    callback( asset );
                } );
                
                // For ObjectArray, or with IsAsyncLoad false, the coroutine reaches the callbacks
                // without yielding, so they run inside call.
                holder.call();

                holder_ = new WeakReference( holder );
                
                // Marks the Loader request as finished, so a later cancel does not call
                // cancelRequest for it.
                loadHandle_ = -1;
            } );
        } );
    }

    public void cancel()
    {
        if ( -1 < loadHandle_ )
        {
            ServiceLocator<Loader>.Instance.cancelRequest( groupName_, fileName_, loadHandle_ );
            loadHandle_ = -1;
        }
        
        // If a holder exists, a collected one needs nothing. A live one only drops this request's
        // callback, so other requests sharing it still get the asset.
        if ( null != holder_ && !holder_.IsAlive )
        {
            holder_ = null;
        }
        else if ( null != holder_ )
        {
            ( (AsyncLoadAssetHolder) holder_.Target ).cancal(assetLoadHandle_);
            holder_ = null;
        }
        
        assetLoadHandle_ = -1;
        assetName_ = string.Empty;
    }


    /// <summary>
    /// キャッシュの抽出
    /// </summary>
    private bool extractCache( string fileName, string assetName, string groupName, AsyncLoadAssetHolder.Callback callback )
    {
        AssetCache cache = ServiceLocator<AssetCache>.Instance;

        bool isFind = false;
        AssetCache.Cache cacheEntry = cache.findCache( groupName, fileName, ref isFind );
        if ( null == cacheEntry ) // リソースが無い
        {
            return false;
        }

        // ライブラリから抽出する
        T cachedAsset = AssetLibrary.find( createKey(fileName, assetName) );
        // Both the cache entry and the library asset must exist; if either is missing, the request
        // falls through to a real load.
        if ( null == cachedAsset )
        {
            return false;
        }
        
        asset_ = cachedAsset;
        
        Debug.Log( "fname = "  + fileName  + " ref = " + cacheEntry.RefCount );
        // isFind is filled by findCache; addRef runs only when it comes back false.
        if ( !isFind ) // 新規登録
        {
            cacheEntry.addRef();            
        }
        
        // This is the path on which load returns after the callback has already run.
        callback( asset_ );
        return true;
    }

    /// <summary>
    /// 既に読み中なら登録する
    /// </summary>
    private bool extractAssetLoad( string fileName, string assetName, string groupName, AsyncLoadAssetHolder.Callback callback )
    {
        AsyncLoadAssetHolder holder = HolderLibrary.find( createKey(fileName, assetName) );
        if ( null == holder )
        {
            return false;
        }

        // A holder sets IsValid false just before calling back, and it copies its callback list
        // before running it. A callback added after that point would never run, so such a holder
        // is not joined.
        if ( !holder.IsValid )              // 有効（ロード中）でなければ
        {
            return false;
        }
        
        AsyncLoadAssetHolder.Parameter param = holder.Param;
        // assetLoadHandle_ lets cancel remove only this callback from the shared holder.
        assetLoadHandle_ = param.addCallback( callback );
        holder_ = new WeakReference( holder );
        return true;
    }

    private string createKey( string fileName, string assetName )
    {
        // '|' is in no file or asset name, so two different pairs never give the same key.
        return fileName + "|" + assetName;
    }

    /// <summary>
    /// クリア
    /// </summary>
    public void clear()
    {
        cancel();
        
        if ( isLoaded_ )
        {
            ServiceLocator<Loader>.Instance.unload( groupName_, fileName_ );
        }                
        
        isLoaded_ = false;
        asset_ = default(T);
        fileName_ = assetName_ = groupName_ = string.Empty;
    }

    private void setAssetCallback( object asset )
    {
        asset_ = (T) asset;
        // holder_ is dropped because the holder is done with this request, so a later cancel skips
        // the holder stage.
        holder_ = null;
        isLoaded_ = true;
    }
}

/// <summary>
/// ロードアセットホルダー
/// </summary>
public class AsyncLoadAssetHolder : MonoBehaviour
{
    public delegate void Callback( object asset );

    /// <summary>
    /// パラメータ
    /// </summary>
    public class Parameter
    {
        /// <summary>
        /// Shared by all Parameters, so a handle is unique across holders until the counter wraps.
        /// </summary>
        static int uniqueIdCount_g;

        private Dictionary<int, Callback> callbackPool_ = new Dictionary<int, Callback>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Parameter( string name, AssetBundle bundle, Type type, bool isAsync )
        {
            Name = name;
            AssetBundle = bundle;
            AssetType = type;
            IsAsyncLoad = isAsync;
        }

        public AssetBundle AssetBundle { get; set; }
        public string Name { get; set; }
        public Type   AssetType { get; set; }
        public bool   IsAsyncLoad { get; set; }

        /// <summary>
        /// callback 登録
        /// </summary>
        public int addCallback( Callback callback )
        {
            ++uniqueIdCount_g;
            // Handles stay within 1 to int.MaxValue-1, so they never equal -1, the value
            // AsyncLoadAsset uses for none. The handle after int.MaxValue-1 is 1.
            if ( int.MaxValue == uniqueIdCount_g )
            {
                uniqueIdCount_g = 1;    // 0 は無いのでそのように。
            }
            
            callbackPool_.Add( uniqueIdCount_g, callback );
            return uniqueIdCount_g;
        }

        /// <summary>
        /// Unknown handles, including -1, are ignored.
        /// </summary>
        public void removeCallback( int handle )
        {
            if ( !callbackPool_.ContainsKey( handle ) )
            {
                return;
            }
            
            callbackPool_.Remove( handle );
        }

        /// <summary>
        /// コールバック（終了時）
        /// </summary>
        public void callback( object asset )
        {
            // The handles are copied first, so a callback may cancel another request (which is then
            // skipped); an exception in one callback is logged and the others still run.
            foreach ( int handle in new List<int>( callbackPool_.Keys ) )
            {
                Callback func;
                if ( !callbackPool_.TryGetValue( handle, out func ) )
                {
                    continue;
                }
                try
                {
                    func( asset );
                }
                catch ( Exception e )
                {
                    Debug.LogException( e );
                }
            }
        }

        /// <summary>
        /// Reaches 0 when every requester has cancelled; loadAsset then stops waiting on an async
        /// load.
        /// </summary>
        public int RequestCount
        {
            get { return callbackPool_.Count; }
        }
    }
    
    /// <summary>
    /// Holders that have run Awake and have not yet been destroyed, counted across all holders.
    /// </summary>
    public static int loadCounter_g;

    /// <summary>
    /// Guards against decrementing loadCounter_g twice for one holder.
    /// </summary>
    private bool isCountReleased_;
    private Parameter parameter_;       // Parameter

    #region Prop

    public Parameter Param
    {
        get { return parameter_; }
        set { parameter_ = value; }
    }

    #endregion

    
    #region Methods

    /// <summary>
    /// Removes one requester; the load itself goes on until no callbacks are left.
    /// </summary>
    public void cancal( int handle )
    {
        parameter_.removeCallback( handle );
    }

    #endregion
    
    #region Common
    
    private void Awake()
    {
        isCountReleased_ = false;
        ++loadCounter_g;
        IsValid = true;
    }
    
    public bool IsValid { get; private set; }
    
    public void call()
    {
        // Started by name; StopAllCoroutines in OnDestroy and clear stops it.
        StartCoroutine( "loadAsset" );
    }

    IEnumerator loadAsset()
    {
        object asset = null;
        // Whole-bundle loads ignore IsAsyncLoad and Name and always load synchronously.
        if ( typeof( AsyncAssetLoader.ObjectArray) == parameter_.AssetType )
        {
            Object[] ary = parameter_.AssetBundle.LoadAllAssets();
            asset = new AsyncAssetLoader.ObjectArray( ary );
        }
        else if ( parameter_.IsAsyncLoad )
        {
            AssetBundleRequest request = parameter_.AssetBundle.LoadAssetAsync( parameter_.Name, parameter_.AssetType );
            while ( !request.isDone )
            {
                // Once no callback is left, the wait ends early; request.asset is still read and
                // passed to the empty callback list.
                if ( 0 == parameter_.RequestCount )
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
            asset = request.asset;
        }
        else
        {
            asset = parameter_.AssetBundle.LoadAsset( parameter_.Name, parameter_.AssetType );
        }

        // Set before calling back, so extractAssetLoad stops handing new requests to this holder.
        IsValid = false;
        // Each callback's exception is caught in Parameter.callback; this catch is kept so that
        // Destroy below still runs.
        try
        {
            parameter_.callback(asset);
        }
        catch
        {
            //callback 内で new AssetHolder は禁止しています。
        }
        Destroy( gameObject );
    }

    void OnDestroy()
    {
        // The count is released however the holder ends, whether after its callbacks or through
        // clear.
        releaseRefCount();
        StopAllCoroutines();
    }

    void releaseRefCount()
    {
        if ( !isCountReleased_ )
        {
            --loadCounter_g;
            isCountReleased_ = true;
        }
    }

    /// <summary>
    /// 所有オブジェクトをクリアする
    /// </summary>
    public void clear()
    {
        StopAllCoroutines();
        DestroyObject( gameObject );
    }

    /// <summary>
    /// 読込中かどうかフラグ
    /// </summary>
    public static bool IsLoading
    {
        // True while any holder is alive. AsyncAssetLoader.IsLoading is separate: it counts only
        // keys still waiting to be queued.
        get { return !( 0 == loadCounter_g ); }
    }

    #endregion
}

#endregion
