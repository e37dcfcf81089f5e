using System;
using System.Reflection;

/// <summary>Sets what a scene file would: a field or property, found on the type or a base type
/// (a Type as target sets a static one).</summary>
static class Reflect
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static T Set<T>(this T target, string name, object value)
    {
        object owner = target is Type ? null : target;
        for (Type t = target as Type ?? target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, Any);
            if (f != null) { f.SetValue(owner, value); return target; }
            PropertyInfo p = t.GetProperty(name, Any);
            if (p != null) { p.SetValue(owner, value); return target; }
        }
        throw new MissingMemberException(name);
    }
}
