// Stand-in for Android.Support.V4.Content.FileProvider: a content Uri whose Path is the file's path.
using Android.Content;

namespace Android.Support.V4.Content
{
    public class FileProvider
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            return new Android.Net.Uri("content://" + authority + file.AbsolutePath, file.AbsolutePath);
        }
    }
}
