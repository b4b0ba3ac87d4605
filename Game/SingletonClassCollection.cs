using System;
using System.Collections.Generic;

/// <summary>
/// The types whose singletons are kept as one collection (the tables and the script environment).
/// </summary>
public static class SingletonClassCollection
{
    private static readonly HashSet<Type> types_g = new HashSet<Type>();

    public static void registConstraintType(Type type)
    {
        types_g.Add(type);
    }
}
