using System;
using System.Windows.Forms; // Application

namespace Library
{
    /// <summary>
    /// Builds the folder paths of a store. Every result ends with a backslash, so a gate, a build
    /// or a file name can be appended directly.
    /// </summary>
    public static class WorkPath
    {
        /// <summary>
        /// A custom root is given back as it is; it already ends with a separator.
        /// </summary>
        public static string FolderRoot(string root)
        {
            return root;
        }
        /// <summary>
        /// The user's application data folder, then the program's product name, then the folder
        /// named by path_type.
        /// </summary>
        public static string FolderRoot(WorkPathType path_type)
        {
            string app_data = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            return app_data + "\\" + Application.ProductName + "\\" + path_type.ToString() + "\\";
        }

        public static string FolderGate(string root, string gate)
        {
            return FolderRoot(root) + gate + "\\";
        }
        public static string FolderGate(WorkPathType path_type, string gate)
        {
            return FolderRoot(path_type) + gate + "\\";
        }

        public static string FolderBuild(string root, string gate, string build)
        {
            return FolderGate(root, gate) + build + "\\";
        }
        public static string FolderBuild(WorkPathType path_type, string gate, string build)
        {
            return FolderGate(path_type, gate) + build + "\\";
        }
    }
}
