// Stand-in for Java.Lang.Object: the base of the bound Android types; nothing to release.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
