/*
 * Queues typed asset-load requests and starts them one frame later from Update. Each public load
 * method hands the request to one of six Impl<T> instances, chosen by asset type. That instance
 * stores a deferred action under a CRC32 key and returns the key, and the key is also appended to
 * queueIdList_. On the next Update every queued key is offered to all six instances through
 * ImplBase.request, and only the instance holding it runs the action, which creates an
 * AsyncLoadAsset<T> and tracks it until its callback fires. Awake must run before Update, because
 * it builds the operators_ array that Update walks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;


/// <summary>
/// Async load asset Loader
/// </summary>
public class AsyncAssetLoader : MonoBehaviour
{
    /// <summary>
    /// Wraps the array from a whole-bundle load; a null array behaves as empty, with Count 0 and
    /// every index reading null.
    /// </summary>
    public class ObjectArray
    {
        private Object[] array_;

        public ObjectArray(Object[] ary)
        {
            array_ = ary;
        }

        public Object this[int index]
        {
            get
            {
                if (null == array_ || index >= array_.Length)
                {
                    return null;
                }
                return array_[index];
            }
        }

        public int Count
        {
            get { return null != array_ ? array_.Length : 0; }
        }

        /// <summary>
        ///  指定したに名前に一致するオブジェクトを返す
        /// </summary>
        public T find<T>( string name ) where T : Object
        {
            if ( null == array_ )
            {
                return null;
            }

            Type type = typeof( T );
            for ( int i=0; i<Count; ++i )
            {
                Object asset = array_[i];
                // A match needs both the exact name and the exact runtime type, so a subclass of T
                // does not match; find<Object> returns only assets whose type is exactly Object.
                if ( name == asset.name && asset.GetType().Equals(type) )
                {
                    return (T)asset;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// impl
    /// </summary>
    public class Impl<T> : ImplBase
    {
        public delegate void Callback( T asset );

        /// <summary>
        /// Requests waiting for Update, keyed by the hash from load; an entry leaves here when
        /// request runs it, and its action adds it to loadList_.
        /// </summary>
        private Dictionary<uint,Action> queueList_ = new Dictionary<uint, Action>();
        /// <summary>
        /// Loads that have started and not yet called back; the completion callback removes its own
        /// entry.
        /// </summary>
        private Dictionary<uint,AsyncLoadAsset<T>> loadList_ = new Dictionary<uint, AsyncLoadAsset<T>>();


        public uint load( string fileName, string assetName, string groupName, bool isAsync, Callback callback )
        {
            // The static counter makes identical requests give different seeds: counter 7 and then
            // 8 give two strings for the same file and type. Because counter_g is shared by every
            // Impl<T>, seeds also differ across asset types. The CRC32 of the seed is the key.
            string seed = counter_g.ToString() + fileName + assetName + groupName + typeof( T ).Name;
            ++counter_g;
            uint hash = PMath.CRC32.compute( seed );

            // Nothing is loaded here; the action runs only when request is called with this key,
            // which AsyncAssetLoader.Update does on a later frame.
            Action action = delegate()
            {
                AsyncLoadAsset<T> asset = new AsyncLoadAsset<T>();
                // The entry is added before asset.load because a cached asset calls back inside
                // load itself, and that callback removes the entry again.
                loadList_.Add( hash, asset );
                asset.load( fileName, assetName, groupName, isAsync, delegate( object result )
                {
                    // The caller's callback runs after setAssetCallback has set isLoaded_, so the
                    // asset.clear that follows also unloads the file from Loader.
                    callback( (T) result );
                    asset.clear();
                    loadList_.Remove( hash );
                } );
            };
            
            queueList_.Add( hash, action );

            return hash;
        }

        /// <summary>
        /// クリア
        /// </summary>
        public void clear()
        {
            // Loads already running are cancelled, so their callbacks never fire, then every
            // pending and in-flight entry is dropped.
            foreach ( AsyncLoadAsset<T> asset in loadList_.Values )
            {
                asset.cancel();
            }
            queueList_.Clear();
            loadList_.Clear();
        }

        /// <summary>
        /// ロード要求キャンセル
        /// </summary>
        public bool cancel( uint key )
        {
            // Covers both stages: a queued request is just dropped, and a running one is cancelled
            // inside AsyncLoadAsset and dropped. The result is true if either list held the key.
            bool isFind = queueList_.Remove( key );
            AsyncLoadAsset<T> asset;
            if ( loadList_.TryGetValue( key, out asset ) )
            {
                asset.cancel();
                isFind |= loadList_.Remove( key );
            }
            return isFind;
        }

        /// <summary>
        /// Returns false for keys that belong to another Impl, which is what lets Update offer each
        /// key to every loader.
        /// </summary>
        public bool request( uint key )
        {
            Action action = null;
            if ( !queueList_.TryGetValue( key, out action ) )
            {
                return false;
            }
            // The action runs before the queue entry is removed, so if it throws, the entry stays
            // in queueList_.
            action();
            queueList_.Remove( key );
            return true;
        }
    }

    /// <summary>
    /// Untyped view of Impl&lt;T&gt;, so Update can treat all six loaders alike through operators_.
    /// </summary>
    private interface ImplBase
    {
        bool request( uint key );
        bool cancel( uint key );
    }

    /// <summary>
    /// Never reset and shared by every Impl&lt;T&gt;; it is mixed into every seed in load.
    /// </summary>
    static uint counter_g;

    private ImplBase[] operators_;
    /// <summary>
    /// Keys returned by the wrappers since the last Update; IsLoading reports true while this list
    /// is non-empty.
    /// </summary>
    private List<uint> queueIdList_ = new List<uint>();

    private Impl<Texture2D>   textureLoader_ = new Impl<Texture2D>();
    private Impl<GameObject>  gameObjectLoader_ = new Impl<GameObject>();
    private Impl<AudioClip>   soundLoader_ = new Impl<AudioClip>();
    private Impl<TextAsset>   textLoader_ = new Impl<TextAsset>();
    private Impl<Object>      objctLoader_ = new Impl<Object>();
    private Impl<ObjectArray> objctsLoader_ = new Impl<ObjectArray>();

    private void Awake()
    {
        // Every Impl must appear here, or Update would never run its queued requests.
        operators_ = new ImplBase[]
        {
            textureLoader_,
            gameObjectLoader_,
            soundLoader_,
            textLoader_,
            objctLoader_,
            objctsLoader_
        };
    }

    #region Wrapper

    #region Sync
    /// <summary>
    /// ロード テクスチャリクエスト
    /// </summary>
    public uint load( string fileName, string assetName, string groupName, Impl<Texture2D>.Callback callback )
    {
        // The Sync methods differ from the Async ones only in passing false for isAsync, which
        // makes the holder use LoadAsset rather than LoadAssetAsync; the request is still deferred
        // to the next Update either way.
        uint hash = textureLoader_.load( fileName, assetName, groupName, false, callback );
        queueIdList_.Add( hash );
        return hash;
    }

    /// <summary>
    /// ロード ゲームオブジェクトリクエスト
    /// </summary>
    public uint load( string fileName, string assetName, string groupName, Impl<GameObject>.Callback callback )
    {
        uint hash = gameObjectLoader_.load( fileName, assetName, groupName, false, callback );
        queueIdList_.Add( hash );
        return hash;
    }

    /// <summary>
    /// ロード サウンドリクエスト
    /// </summary>
    public uint load( string fileName, string assetName, string groupName, Impl<AudioClip>.Callback callback )
    {
        uint hash = soundLoader_.load( fileName, assetName, groupName, false, callback );
        queueIdList_.Add( hash );
        return hash;
    }

    /// <summary>
    /// ロード テキストアセットリクエスト
    /// </summary>
    public uint load( string fileName, string assetName, string groupName, Impl<TextAsset>.Callback callback )
    {
        uint hash = textLoader_.load( fileName, assetName, groupName, false, callback );
        queueIdList_.Add( hash );
        return hash;
    }

    /// <summary>
    /// ロード リクエスト
    /// </summary>
    public uint loadObject( string fileName, string assetName, string groupName, Impl<UnityEngine.Object>.Callback callback )
    {
        uint hash = objctLoader_.load( fileName, assetName, groupName, false, callback );
        queueIdList_.Add( hash );
        return hash;
    }

    /// <summary>
    /// assetbundle 内の全アセットロードリクエスト
    /// </summary>
    public uint load( string fileName, string groupName, Impl<ObjectArray>.Callback callback )
    {
        // The asset name is empty because the holder loads the whole bundle with LoadAllAssets for
        // ObjectArray.
        uint hash = objctsLoader_.load( fileName, string.Empty, groupName, false, callback );
        queueIdList_.Add( hash );
        return hash;
    }

    #endregion

    #region Async

    /// <summary>
    /// ロード テクスチャリクエスト
    /// </summary>
    public uint loadAsync( string fileName, string assetName, string groupName, Impl<Texture2D>.Callback callback )
    {
        // Passing true selects LoadAssetAsync in the holder; the returned key can be passed to
        // cancel<Texture2D>.
        uint hash = textureLoader_.load( fileName, assetName, groupName, true, callback );
        queueIdList_.Add( hash );
        return hash;
    }

    /// <summary>
    /// ロード ゲームオブジェクトリクエスト
    /// </summary>
    public uint loadAsync( string fileName, string assetName, string groupName, Impl<GameObject>.Callback callback )
    {
        uint hash = gameObjectLoader_.load( fileName, assetName, groupName, true, callback );
        queueIdList_.Add( hash );
        return hash;
    }

    /// <summary>
    /// ロード サウンドリクエスト
    /// </summary>
    public uint loadAsync( string fileName, string assetName, string groupName, Impl<AudioClip>.Callback callback )
    {
        uint hash = soundLoader_.load( fileName, assetName, groupName, true, callback );
        queueIdList_.Add( hash );
        return hash;
    }

    /// <summary>
    /// ロード テキストアセットリクエスト
    /// </summary>
    public uint loadAsync( string fileName, string assetName, string groupName, Impl<TextAsset>.Callback callback )
    {
        uint hash = textLoader_.load( fileName, assetName, groupName, true, callback );
        queueIdList_.Add( hash );
        return hash;
    }
    
    /// <summary>
    /// ロード リクエスト
    /// </summary>
    public uint loadObjectAsync( string fileName, string assetName, string groupName, Impl<UnityEngine.Object>.Callback callback )
    {
        uint hash = objctLoader_.load( fileName, assetName, groupName, true, callback );
        queueIdList_.Add( hash );
        return hash;
    }

    /// <summary>
    /// assetbundle 内の全アセットロードリクエスト
    /// </summary>
    public uint loadObjectArrayAsync( string fileName, string assetName, string groupName, Impl<ObjectArray>.Callback callback )
    {
        uint hash = objctsLoader_.load( fileName, assetName, groupName, true, callback );
        queueIdList_.Add( hash );
        return hash;
    }

    #endregion

    /// <summary>
    /// T picks which loader receives the key. A T outside the six listed types cancels nothing, and
    /// so does a key paired with the wrong T, since that loader does not hold it.
    /// </summary>
    public void cancel<T>( uint hash )
    {
        if ( typeof(Texture2D) == typeof(T) )
        {
            textureLoader_.cancel( hash );
        }
        else if ( typeof(GameObject) == typeof(T) )
        {
            gameObjectLoader_.cancel( hash );
        }
        else if ( typeof(AudioClip) == typeof(T) )
        {
            soundLoader_.cancel( hash );
        }
        else if ( typeof(TextAsset) == typeof(T) )
        {
            textLoader_.cancel( hash );
        }
        else if ( typeof(Object) == typeof(T) )
        {
            objctLoader_.cancel( hash );
        }
        else if ( typeof(ObjectArray) == typeof(T) )
        {
            objctsLoader_.cancel( hash );
        }
    }

    #endregion

    #region Update

    private void Update()
    {
        if ( 0 == queueIdList_.Count )
        {
            return;
        }

        // Count is read on every pass, so keys added by callbacks that run during this loop, such
        // as cached loads calling back at once, are also run this frame.
        for ( int i=0; i<queueIdList_.Count; ++i )
        {
            uint hash = queueIdList_[i];
            foreach ( ImplBase handler in operators_ )
            {
                handler.request( hash );
            }
        }
        // The list is cleared only after the loop, so every key it held has been offered to each
        // loader once.
        queueIdList_.Clear();
    }

    #endregion

    #region Other

    /// <summary>
    /// クリア
    /// </summary>
    public void clear()
    {
        // Each loader cancels its running loads and drops its queued ones; emptying the key list
        // then leaves Update nothing to offer.
        textureLoader_.clear();
        gameObjectLoader_.clear();
        soundLoader_.clear();
        textLoader_.clear();
        objctLoader_.clear();
        objctsLoader_.clear();

        queueIdList_.Clear();
    }

    /// <summary>
    /// ロード中かどうか
    /// </summary>
    public bool IsLoading
    {
        // True only while keys wait for the next Update; a load that has started but not finished
        // no longer counts.
        get { return 0 < queueIdList_.Count; }
    }

    /// <summary>
    /// ファイル名指定でAssetBundleを破棄
    /// </summary>
    public void removeAssetBundle( string filename, params string[] assetNames )
    {
        AssetCache cache = ServiceLocator<AssetCache>.InstanceOrNull;

        string groupName = string.Empty;
        cache.unload( groupName, filename );
    }

    #endregion
}
