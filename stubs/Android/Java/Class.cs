// Stand-in for Java.Lang.Class: the Java name of a .NET type ([Service(Name)] or its full name).
using System;
using System.Reflection;

namespace Java.Lang
{
    public class Class
    {
        public string Name { get; private set; }

        public static Class FromType(Type type)
        {
            return new Class { Name = type.GetCustomAttribute<Android.App.ServiceAttribute>()?.Name ?? type.FullName };
        }
    }
}
