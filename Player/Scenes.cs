// The scene table of this build: scene name -> root game objects and their components.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void Fill()
    {
        SceneManager.Table["login"] = new[] { ("Login", new[] { typeof(Login) }), ("WindowSystem", new[] { typeof(WindowSystem), typeof(WindowMonoBehaviour) }),
            ("modalWindowLayer", new[] { typeof(WindowSystem), typeof(WindowMonoBehaviour) }) };
        // The scenes the login changes to ("firstRead" on a first run, else "install") are the home scene, with the login's window layers
        // and the home's window root "HomeInfos" (the info page's callback replaces it with the quest top).
        SceneManager.Table["home"] = SceneManager.Table["firstRead"] = SceneManager.Table["install"] = new[] { ("Home", new[] { typeof(HomeStart) }), SceneManager.Table["login"][1],
            SceneManager.Table["login"][2], ("HomeInfos", new Type[] { typeof(WindowMonoBehaviour) }) };
        SceneManager.Table["MonolithRoomTest"] = new[] { ("MonolithRoomTest", new Type[] { typeof(RoomTestStart) }) };
        SceneManager.Table["battle"] = new[] { ("BattleStart", new Type[] { typeof(BattleStart) }) };
        AddGlobal("Torvatra", typeof(TORVATRA.Unity.Torvatra), typeof(TouchScript));
        AddGlobal("GlobalDebugMenu", typeof(GlobalDebugMenu));
        AddGlobal("GameRestarter", typeof(GameRestarter));
        SceneManager.Table["restart"] = new[] { ("Restart", new Type[] { typeof(RestartStart) }) };
        SceneManager.Table["sdkmenu"] = new[] { ("RecommendedLabel1", new[] { typeof(UnityEngine.UI.Text) }), ("RecommendedLabel2", new[] { typeof(UnityEngine.UI.Text) }), ("SdkMenu", new[] { typeof(SdkMenuStart), typeof(SdkExample) }),
            ("MenuButton", new[] { typeof(UnityEngine.UI.Button) }), ("Container", new[] { typeof(Animator) }) };
    }

    /// <summary>
    /// A root object of the start's first scene that keeps itself across scenes (DontDestroyOnLoad): built
    /// once, with whichever scene loads first.
    /// </summary>
    public static void AddGlobal(string name, params Type[] components)
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (GameObject.Find(name) == null) new GameObject(name, components);
        };
    }
}

/// <summary>
/// Opens the "battle" scene prefab; with no deck chosen yet it plays the default one: one tank and
/// one soldier against stage 1.
/// </summary>
public class BattleStart : MonoBehaviour
{
    public static BattleExecParam DefaultDeck()
    {
        var param = new BattleExecParam { stageId = "1" };
        param.playerParams[0].deckInfo.tankBaseId = "tank_01";
        param.playerParams[0].deckInfo.soldierIds = new List<string> { "soldier_01" };
        return param;
    }

    void Start()
    {
        var status = ServiceLocator<UserStatus>.Instance;
        if (status.BattleParam == null) status.BattleParam = DefaultDeck();
        ServiceLocator<ScenePrefabChanger>.Instance.changeScene("battle");
    }
}

/// <summary>
/// Opens the room test's scene prefab, which the battle replaces when the room is ready; the
/// battle plays the default deck.
/// </summary>
public class RoomTestStart : MonoBehaviour
{
    void Start()
    {
        ServiceLocator<UserStatus>.Instance.BattleParam = BattleStart.DefaultDeck();
        ServiceLocator<ScenePrefabChanger>.Instance.changeScene("MonolithRoomTest");
    }
}

/// <summary>
/// The restart scene: the game starts again from the login.
/// </summary>
public class RestartStart : MonoBehaviour
{
    void Start()
    {
        SceneManager.LoadScene("login");
    }
}

/// <summary>
/// The SDK menu scene: a button for each handler of MenuScript and RecommendedGamesScript, wired to it by name.
/// </summary>
public class SdkMenuStart : MonoBehaviour
{
    void Awake()
    {
        foreach (var script in new MonoBehaviour[] { gameObject.AddComponent<MenuScript>(), gameObject.AddComponent<RecommendedGamesScript>() })
            foreach (var m in script.GetType().GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
                new GameObject(m.Name, typeof(UnityEngine.UI.Button)).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => m.Invoke(script, null));
    }
}
