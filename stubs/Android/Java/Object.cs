// Stand-in for Java.Lang.Object: the base of the bound Android types; nothing to release.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        object value;

        public static implicit operator Object(int value) => new Object { value = value };

        public static explicit operator int(Object value) => (int)value.value;

        public void Dispose()
        {
        }
    }
}
