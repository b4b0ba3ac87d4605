/*
 * Tests for asset loading, caching, pooling, model binding, animation callbacks, touch input and a
 * battle lock-on, all run against shared static services. Tests that touch those services call
 * reset first, so caches, binders and the frame counter from an earlier test do not leak in.
 * Loads, holders and callbacks only move forward as frames run, so each test advances with step
 * after starting work and asserts afterwards. Handles returned by the loaders tie each request to
 * its cancel, and log lines caught through Application.logMessageReceived show effects such as
 * sound and attacks.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class AssetsTests
{
    /// <summary>
    /// Shared bundle name; the file-list test expects it listed under its own name with version 1.
    /// </summary>
    const string FILE = "soldier_01.unity3d";

    /// <summary>
    /// Resets the frame runner and drops the cached service instances and singletons these tests
    /// use, so the cache, texture library, table resources and core binder are built fresh. Without
    /// this, a cache entry or bound model from an earlier test would change hit results and
    /// reference counts.
    /// </summary>
    static void reset()
    {
        FrameRunner.Reset();
        ServiceLocator<AssetCache>.clear();
        Singleton<AssetLibrary<Texture2D>>.clear();
        ServiceLocator<TableResources>.clear();
        Singleton<E2dCoreBinder>.clear();
    }

    /// <summary>
    /// Runs n frames; tests give a few frames beyond the point where a load should finish.
    /// </summary>
    static void step(int n)
    {
        for (int i = 0; i < n; ++i) FrameRunner.Step();
    }

    [Fact]
    public void TextureLoadsByHandleAndACancelledRequestNeverCallsBack()
    {
        reset();
        var loader = ServiceLocator<AsyncAssetLoader>.Instance;
        Texture2D got = null;
        bool cancelledRan = false;
        // load returns a handle per request, and the two must differ or cancelling one would also
        // drop the other.
        uint handle = loader.load(FILE, "soldier01_1tex.png", "", (Texture2D t) => got = t);
        uint other = loader.load(FILE, "soldier01_2.png", "", (Texture2D t) => cancelledRan = true);
        Assert.NotEqual(handle, other);
        // The cancel happens before any frame runs, so the second request is dropped before its
        // callback could fire.
        loader.cancel<Texture2D>(other);
        step(5);
        // The texture requested as "soldier01_1tex.png" is expected to arrive named without the
        // extension.
        Assert.Equal("soldier01_1tex", got.name);
        Assert.False(cancelledRan);
    }

    [Fact]
    public void TwoLoadsOfOneAssetJoinOneHolder()
    {
        reset();
        var loader = ServiceLocator<AsyncAssetLoader>.Instance;
        var got = new List<(Texture2D, int)>();
        loader.loadAsync(FILE, "soldier01_3.png", "", (Texture2D t) => got.Add((t, Time.frameCount)));
        // Steps one frame at a time, up to ten, until an AsyncLoadAssetHolder exists, so the
        // second request is made while the first is still in flight and can join that holder.
        for (int i = 0; i < 10 && Object.FindObjectOfType<AsyncLoadAssetHolder>() == null; ++i) step(1);
        loader.loadAsync(FILE, "soldier01_3.png", "", (Texture2D t) => got.Add((t, Time.frameCount)));
        step(5);
        Assert.Equal(2, got.Count);
        // Both callbacks get the same texture object in the same frame, and the holder is gone
        // once it has served both.
        Assert.Same(got[0].Item1, got[1].Item1);
        Assert.Equal(got[0].Item2, got[1].Item2);
        Assert.Null(Object.FindObjectOfType<AsyncLoadAssetHolder>());
    }

    [Fact]
    public void AJoinedRequestCancelledByAnEarlierCallbackNeverCallsBack()
    {
        reset();
        var loader = ServiceLocator<AsyncAssetLoader>.Instance;
        uint second = 0;
        bool firstRan = false, secondRan = false;
        // The closure reads second when it runs, not when it is made, so it cancels the handle
        // assigned a few lines below.
        loader.loadAsync(FILE, "soldier01_3.png", "", (Texture2D t) => { firstRan = true; loader.cancel<Texture2D>(second); });
        for (int i = 0; i < 10 && Object.FindObjectOfType<AsyncLoadAssetHolder>() == null; ++i) step(1);
        second = loader.loadAsync(FILE, "soldier01_3.png", "", (Texture2D t) => secondRan = true);
        step(5);
        Assert.True(firstRan);
        // The first callback runs before the joined one, and a cancel made from inside it must
        // still stop the later callback.
        Assert.False(secondRan);
    }

    [Fact]
    public void BundleFileListAnswersByPathAndAnUnlistedBundleDoesNotLoad()
    {
        reset();
        var loader = ServiceLocator<Loader>.Instance;
        var list = Singleton<AssetBundleFileList>.Instance;
        Assert.True(list.isExist(FILE));
        Assert.Equal(FILE, list.getName(FILE));
        Assert.Equal(1, list.getVersion(FILE));
        // Starts as a non-null marker so the assertion can tell a callback given null from one
        // that never ran.
        object result = "none";
        // This bundle is not in the file list, so after one frame the callback is expected to get
        // null.
        loader.load("", "soldier_99.unity3d", (name, r) => result = r);
        step(1);
        Assert.Null(result);
    }

    [Fact]
    public void ModelSlotTakesPositionAndAnimation()
    {
        reset();
        var core = Singleton<E2dCoreBinder>.Instance;
        // The model is added and then registered before setup looks it up by the same file name.
        core.addModel(new TextAsset("") { name = "soldier01.gmbnrf" });
        core.register();
        var model = new GameObject("unit").AddComponent<E2dModel>();
        Assert.True(model.setup(core.ModelBinder, "soldier01.gmbnrf"));
        model.Position = new Vector3(1, 2, 3);
        model.AnimationId = 2;
        // 61 frames with calcMotion after each; by then animation 2 is expected to have looped
        // once, and both the model and its shadow to sit at the set position.
        for (int i = 0; i < 61; ++i)
        {
            step(1);
            model.calcMotion();
        }
        Assert.True(model.IsModelValid);
        Assert.Equal(new Vector3(1, 2, 3), model.Position);
        Assert.Equal(new Vector3(1, 2, 3), model.ShadowPosition);
        Assert.Equal(2, model.AnimationId);
        Assert.Equal(1, model.AnimationLoopCount);
    }

    [Fact]
    public void AnimationOperatorPlaysNumberedStatesByHand()
    {
        reset();
        var go = new GameObject("effect");
        var child = new GameObject("anim");
        child.transform.SetParent(go.transform);
        var animator = child.AddComponent<Animator>();
        // States are named "0" to "9", each 0.5 long, so play(3) finds state "3" by its number.
        for (int i = 0; i < 10; ++i) animator.states[i.ToString()] = 0.5f;
        var op = go.AddComponent<AnimationOperator>();
        bool done = false;
        Assert.True(op.play(3, () => done = true));
        Assert.Equal(0.5f, op.getLength());
        // Ten frames do not finish the state, because it moves only by the time passed to update.
        // 0.6 is past its 0.5 length, and the completion callback follows within two frames.
        step(10);
        Assert.False(done);
        op.update(0.6f);
        step(2);
        Assert.True(done);
    }

    [Fact]
    public void EdgeFlickSetsIsCenter()
    {
        reset();
        // The objects get the names the touch script is expected to use. The press starts at x 10
        // near the left edge and the release one frame later is 190 to the right, which should set
        // isCenter.
        var animator = new GameObject("Container").AddComponent<Animator>();
        new GameObject("Torvatra").AddComponent<TouchScript>();
        Input.mousePosition = new Vector3(10, 100, 0);
        Input.Press(KeyCode.Mouse0);
        step(1);
        Input.mousePosition = new Vector3(200, 110, 0);
        Input.Release(KeyCode.Mouse0);
        step(1);
        Assert.True(animator.GetBool("isCenter"));
    }

    [Fact]
    public void LoadedAssetFillsTheCacheAndTheBundleUnloadsWithItsLastUser()
    {
        reset();
        var first = new AsyncLoadAsset<Texture2D>();
        first.load(FILE, "soldier01_1tex.png", "", false, a => { });
        // The last argument is a completion callback that does nothing here; four frames are
        // enough for the first load to fill the cache.
        step(4);
        Assert.NotNull(first.Asset);
        bool hit = false;
        var second = new AsyncLoadAsset<Texture2D>();
        // This load hits the cache, so its callback runs inside load itself, before any frame is
        // stepped.
        second.load(FILE, "soldier01_1tex.png", "", false, a => hit = true);
        Assert.True(hit);
        Assert.Same(first.Asset, second.Asset);
        bool isFind = false;
        var cache = ServiceLocator<AssetCache>.Instance;
        // Each AsyncLoadAsset holds one reference on the cached bundle entry, so two loaders give
        // RefCount 2.
        Assert.Equal(2, cache.findCache("", FILE, ref isFind).RefCount);
        second.clear();
        // Clearing the last user releases the entry, and findCache then returns null.
        first.clear();
        Assert.Null(cache.findCache("", FILE, ref isFind));
    }

    [Fact]
    public void MaskReadsItsLastPartialByte()
    {
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        // Two int32 headers of 10 each give 100 bits, which need 13 bytes; only 4 bits of the last
        // byte are used.
        w.Write(10);
        w.Write(10);
        var bits = new byte[13];
        bits[12] = 0x08;    // bit 99: x 9, y 9
        w.Write(bits);
        var mask = new BitsTexture(ms.ToArray());
        Assert.True(mask[9, 9]);
        // The neighbouring cell reads false, so only the one set bit is taken as true.
        Assert.False(mask[8, 9]);
    }

    [Fact]
    public void OneShotHandleRemovesItsOwnCallback()
    {
        reset();
        var go = new GameObject("fx");
        var anim = go.AddComponent<Animation>();
        anim.AddClip(new AnimationClip { length = 0.5f }, "clip");
        int once = 0, every = 0;
        int handle = AnimationCallback.addOneShot(go, 0.1f, () => ++once);
        AnimationCallback.add(go, 0.2f, () => ++every);
        // The one-shot handle is removed before play, so once stays 0, while the plain callback at
        // 0.2 fires exactly once across the 0.5 clip in 40 frames.
        AnimationCallback.remove(go, handle);
        anim.Play();
        step(40);
        Assert.Equal(0, once);
        Assert.Equal(1, every);
    }

    [Fact]
    public void TwoObjectsOnOneClipEachGetTheirOwnCallbackOnce()
    {
        reset();
        // One clip instance is shared by both objects, but callbacks belong to each object, so
        // playing only a fires a's callback once and b's never.
        var clip = new AnimationClip { length = 0.5f };
        var a = new GameObject("a");
        var b = new GameObject("b");
        a.AddComponent<Animation>().AddClip(clip, "clip");
        b.AddComponent<Animation>().AddClip(clip, "clip");
        int fromA = 0, fromB = 0;
        AnimationCallback.add(a, 0.1f, () => ++fromA);
        AnimationCallback.add(b, 0.2f, () => ++fromB);
        a.GetComponent<Animation>().Play();
        step(40);
        Assert.Equal(1, fromA);
        Assert.Equal(0, fromB);
    }

    [Fact]
    public void PoolLoadsASoldiersFourAssetsBindsThemAndRemovesThem()
    {
        reset();
        Assert.NotNull(ServiceLocator<AsyncAssetLoader>.Instance);
        var core = Singleton<E2dCoreBinder>.Instance;
        var pool = new AssetPool();
        // loadAsset returns true when loading starts; after five frames the soldier's textures and
        // model kind are expected to be bound.
        Assert.True(pool.loadAsset("soldier_01"));
        step(5);
        Assert.True(pool.isSoldierLoaded("soldier_01"));
        Assert.NotNull(pool.getTexture2D("soldier01_2"));
        Assert.NotNull(pool.getTexture2D("soldier01_3"));
        // Model kinds are keyed by the CRC32 of the model file name.
        Assert.NotNull(core.getModelKindInfo(PMath.CRC32.compute("soldier01.gmbnrf")));
        pool.removeSoldierAsset("soldier_01");
        Assert.False(pool.isSoldierLoaded("soldier_01"));
        // Removing the soldier also unbinds its model kind from the core binder.
        Assert.Null(core.getModelKindInfo(PMath.CRC32.compute("soldier01.gmbnrf")));
    }

    [Fact]
    public void AssetsPooledBeforeTheEngineBinderExistsAreNotLoadedAgain()
    {
        reset();
        var loader = ServiceLocator<AsyncAssetLoader>.Instance;
        var pool = new AssetPool();
        var flags = new System.Collections.BitArray(2);
        // The two bits of flags, starting at index 0, are expected to be set as the tank's loads
        // finish.
        pool.asyncLoadTankAsset("tank_01", flags, 0);
        step(5);
        Assert.True(flags[0] && flags[1]);
        Assert.True(pool.isTankLoaded("tank_01"));
        // The binder is registered only after the pool already holds the tank; a second request
        // must then start no load, and loadAsset returns false for the loaded key.
        Singleton<E2dCoreBinder>.Instance.register();
        pool.asyncLoadTankAsset("tank_01", new System.Collections.BitArray(2), 0);
        Assert.False(loader.IsLoading);
        Assert.False(pool.loadAsset("tank_01"));
    }

    [Fact]
    public void ClipEventPlaysItsSoundEffect()
    {
        reset();
        var go = new GameObject("unit");
        var anim = go.AddComponent<Animation>();
        go.AddComponent<AnimationGameEvent>();
        var clip = new AnimationClip();
        // A clip event at 0.1 calls playSe with the sound name through AnimationGameEvent; the
        // effect is read back from the log line it produces.
        clip.AddEvent(new AnimationEvent { time = 0.1f, functionName = "playSe", stringParameter = "b_attack_01" });
        anim.AddClip(clip, "attack");
        var logs = new List<string>();
        Application.LogCallback log = (text, trace, type) => logs.Add(text);
        Application.logMessageReceived += log;
        anim.Play("attack");
        step(10);
        // The log event is static, so the handler is removed before the assertions to keep it from
        // collecting in later tests.
        Application.logMessageReceived -= log;
        Assert.Contains("se: b_attack_01 volume 1", logs);
    }

    [Fact]
    public void TapTogglesTheTanksLockOnAnEnemyPastTheTutorialGateAndTheTankAttacksIt()
    {
        reset();
        var deck = BattleStart.DefaultDeck();
        deck.stageId = "2";
        ServiceLocator<UserStatus>.Instance.BattleParam = deck;
        Scenes.Fill();
        UnityEngine.SceneManagement.SceneManager.Load("battle");
        step(2);
        var main = ServiceLocator<BattleMain>.InstanceOrNull;
        Assert.NotNull(ServiceLocator<SoundPlayer>.Instance);
        // enemy_03, the farther of stage 2's two enemies
        int enemy = main.LogicalSoldierManager.activeSoldierHandles(sol => sol.isEnemySide())[1];
        var lockOn = main.SoldierManager.getByHandle(enemy).PanzerLockOn;
        var normal = lockOn.transform.parent.Find("normal_sight").GetComponent<Animator>();
        // Gives the sight's "out" state a length so the unlock can be seen switching to it.
        normal.states["out"] = 0.3f;
        var tank = main.getMyTank();

        // While the tutorial flag blocks lock-on, a tap on the enemy changes nothing.
        main.StatePlayer.IsTutorialNoLockOn = true;
        Assert.True(GuiScreen.Click("enemy_03#" + enemy));
        step(3);
        Assert.False(tank.IsLockOn);

        main.StatePlayer.IsTutorialNoLockOn = false;
        // Controls are clicked by their text, the soldier id joined to its handle with "#".
        Assert.True(GuiScreen.Click("enemy_03#" + enemy));
        step(3);
        Assert.True(tank.IsLockOn);
        Assert.Equal(enemy, tank.Target);
        Assert.True(main.SoldierManager.getByHandle(enemy).isActivePanzerLockOn());

        // A second tap on the locked target releases the lock and plays "out" on the normal sight.
        Assert.True(GuiScreen.Click("enemy_03#" + enemy));
        step(3);
        Assert.False(tank.IsLockOn);
        Assert.False(lockOn.isLockOn());
        Assert.True(normal.GetCurrentAnimatorStateInfo(0).IsName("out"));

        // A fourth tap locks on again; frames then run, up to 6000, until the enemy's life reaches
        // 0, keeping only the tank's attack log lines.
        Assert.True(GuiScreen.Click("enemy_03#" + enemy));
        float start = tank.getLogicalPosition().x;
        var attacks = new List<string>();
        Application.LogCallback log = (text, trace, type) => { if (text.StartsWith("attack: tank_01")) attacks.Add(text); };
        Application.logMessageReceived += log;
        for (int i = 0; i < 6000 && main.LogicalSoldierManager.getByHandle(enemy).getLife() > 0; ++i) step(1);
        Application.logMessageReceived -= log;
        Assert.NotEmpty(attacks);
        // Every attack the tank made must name this enemy.
        Assert.All(attacks, a => Assert.EndsWith("enemy_03#" + enemy, a));
        // the tank moved up to its target, which stood beyond its range
        Assert.True(tank.getLogicalPosition().x > start);
    }
}
