using System.IO; // File

namespace Library
{
    public static class TextFile
    {
        /// <summary>
        /// The whole file as text; throws when it cannot be read.
        /// </summary>
        public static string Read(string f_path)
        {
            return File.ReadAllText(f_path);
        }
    }
}
