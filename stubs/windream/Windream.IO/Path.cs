// Stand-in for Windream.IO.Path (windream .NET API); forwards to System.IO.Path.
namespace Windream.IO
{
    /// <summary>
    /// DirectorySeparatorChar is the running platform's separator, '/' on Unix.
    /// </summary>
    public static class Path
    {
        public static readonly char DirectorySeparatorChar = System.IO.Path.DirectorySeparatorChar;

        public static string Combine(string path1, string path2)
        {
            return System.IO.Path.Combine(path1, path2);
        }

        public static string GetFileName(string path)
        {
            return System.IO.Path.GetFileName(path);
        }
    }
}
