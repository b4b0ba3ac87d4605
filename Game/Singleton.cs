/// <summary>
/// One plain object per type (tables, managers), made on first use.
/// </summary>
public static class Singleton<T> where T : class
{
    private static T instance_g = null;

    public static T Instance
    {
        get
        {
            if (null == instance_g)
            {
                instance_g = (T)System.Activator.CreateInstance(typeof(T), true);
            }
            return instance_g;
        }
    }

    public static T InstanceOrNull
    {
        get { return instance_g; }
    }

    public static bool Valid
    {
        get { return null != instance_g; }
    }

    public static void clear()
    {
        instance_g = null;
    }
}
