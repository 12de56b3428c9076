// Stand-in for Java.IO.File: a path.
namespace Java.IO
{
    public class File
    {
        readonly string path;

        public File(string pathname)
        {
            path = pathname;
        }

        /// <summary>
        /// Resolves "..", unlike Java's getAbsolutePath.
        /// </summary>
        public string AbsolutePath => System.IO.Path.GetFullPath(path);

        public override string ToString() => path;
    }
}
