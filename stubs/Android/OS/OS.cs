// Stand-in for Android.OS: the bundle, the API level (28) and the folder names the code uses.
namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        M = 23,
        O = 26,
        P = 28
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public static class Environment
    {
        public static string DirectoryPictures => "Pictures";
    }
}
