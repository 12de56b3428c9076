// Stand-in for Android.Provider.MediaStore: the camera intent's names.
namespace Android.Provider
{
    public class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }
}
