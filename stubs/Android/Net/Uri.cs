// Stand-in for Android.Net.Uri: an address, or a file.
namespace Android.Net
{
    public class Uri
    {
        readonly string text;

        internal Uri(string text, string path)
        {
            this.text = text;
            Path = path;
        }

        public string Path { get; }

        public static Uri Parse(string uriString)
        {
            // Non-absolute text keeps any query in Path, which Android strips.
            return new Uri(uriString, System.Uri.TryCreate(uriString, System.UriKind.Absolute, out var uri) ? System.Uri.UnescapeDataString(uri.AbsolutePath) : uriString);
        }

        public override string ToString() => text;
    }
}
