// Stand-in for Android.Content.PM enums and Android.Manifest.Permission names.
namespace Android.Content.PM
{
    /// <summary>
    /// Lacks Denied, which Android defines as -1.
    /// </summary>
    public enum Permission
    {
        Granted = 0
    }

    public enum ScreenOrientation
    {
        Portrait = 1
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
        }
    }
}
