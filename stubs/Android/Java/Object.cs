// Stand-in for Java.Lang.Object: the base of the bound Android types; nothing to release.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        public void Dispose()
        {
        }
    }
}
