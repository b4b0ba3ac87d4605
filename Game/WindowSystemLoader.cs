using UnityEngine;

/// <summary>
/// Where the window prefabs load from: DefaultResources loads them by Resources under a root folder.
/// </summary>
public static class WindowSystemLoader
{
    public enum LoaderType
    {
        DefaultResources,
    }

    private static string root_g = string.Empty;

    public static void Setup(LoaderType type, string root)
    {
        root_g = root;
    }

    public static GameObject load(string name)
    {
        return load<GameObject>(name);
    }

    public static T load<T>(string name) where T : Object
    {
        return Resources.Load(root_g + name) as T;
    }
}
