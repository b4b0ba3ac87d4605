using UnityEngine;

/// <summary>
/// One service object per type. Instance creates it on first use; a component type gets its own
/// game object that survives scene loads.
/// </summary>
public static class ServiceLocator<T> where T : class
{
    private static T instance_g = null;

    public static T Instance
    {
        get
        {
            if (false == Valid)
            {
                instance_g = create();
            }
            return instance_g;
        }
    }

    public static T InstanceOrNull
    {
        get { return Valid ? instance_g : null; }
    }

    public static bool Valid
    {
        get
        {
            var unityObject = instance_g as Object;
            return null != instance_g && (null == (object)unityObject || unityObject != null);
        }
    }

    /// <summary>
    /// Registers an object made elsewhere; with isDontDestroyOnLoad it survives scene loads.
    /// </summary>
    public static void set(T instance, bool isDontDestroyOnLoad = false)
    {
        instance_g = instance;
        var unityObject = instance as Object;
        if (isDontDestroyOnLoad && null != (object)unityObject)
        {
            Object.DontDestroyOnLoad(unityObject);
        }
    }

    /// <summary>
    /// Forgets the service; a component's game object is destroyed with it.
    /// </summary>
    public static void clear()
    {
        var component = instance_g as Component;
        if (null != (object)component && component != null)
        {
            Object.Destroy(component.gameObject);
        }
        instance_g = null;
    }

    private static T create()
    {
        if (typeof(Component).IsAssignableFrom(typeof(T)))
        {
            var go = new GameObject(typeof(T).Name);
            Object.DontDestroyOnLoad(go);
            return go.AddComponent(typeof(T)) as T;
        }
        return (T)System.Activator.CreateInstance(typeof(T), true);
    }
}
