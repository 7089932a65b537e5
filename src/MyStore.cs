/*
 * Manages one folder of XML data files. It derives a store folder and a backup folder from an
 * optional custom root, a gate name, a build name and a subfolder name. Around that folder it
 * wraps the FileStore selection, naming, load, save, backup and restore operations. These
 * operations call Make first so both folders exist, and the load, save, backup and restore
 * wrappers catch any exception and show a localized warning instead of throwing. Custom, which
 * LoadCustomPath sets, redirects every derived path, so it should be loaded before the paths are
 * used. Each Window overload converts its owner to a Form and forwards to the Form version.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Collections; // ArrayList
using System.IO; // Directory, Path
using System.Xml; // XmlNode, XmlDocument, XmlElement

namespace Library
{
    public class MyStore
    {
        /// <summary>
        /// Custom root folder taken from the custom setup file, stored with a trailing separator;
        /// empty means the Data work path is used.
        /// </summary>
        public string Custom;
        /// <summary>
        /// Gate name; when empty the store sits at the root and TheBuild is ignored.
        /// </summary>
        public string TheGate;
        /// <summary>
        /// Build name; it only takes effect when TheGate is also set, and it is also passed to
        /// FileStore.Backup and Restore.
        /// </summary>
        public string TheBuild;
        /// <summary>
        /// Subfolder name appended with a backslash to the store path, and also to the source path
        /// in Move.
        /// </summary>
        public string FileDir;
        /// <summary>
        /// When true, Save records the first name saved as DefName.
        /// </summary>
        public bool CanDef;
        /// <summary>
        /// Default file name; Select passes it by ref and stores whatever the selection dialog
        /// hands back.
        /// </summary>
        public string DefName;
        /// <summary>
        /// Column specs passed unchanged to FileStore.Select; the same ArrayList reference is
        /// handed over, not a copy.
        /// </summary>
        public ArrayList Columns;

        public MyStore()
        {
            Custom = string.Empty;
            TheGate = string.Empty;
            TheBuild = string.Empty;
            FileDir = string.Empty;
            CanDef = false;
            DefName = string.Empty;
            Columns = new ArrayList();
        }

        /// <summary>
        /// The backup folder is always the root's Backup subfolder, whichever of TheGate, TheBuild
        /// and FileDir are set, so one backup folder serves every gate and build under a root.
        /// </summary>
        public string PathToBackup
        {
            get
            {
                string path_to_backup = string.Empty;
                if (Custom.Length > 0)
                {
                    path_to_backup = WorkPath.FolderRoot(Custom);
                }
                else
                {
                    path_to_backup = WorkPath.FolderRoot(WorkPathType.Data);
                }
                path_to_backup += "Backup\\";
                return path_to_backup;
            }
        }
        /// <summary>
        /// Uses the build folder when both the gate and build are set, the gate folder when only
        /// the gate is set, and the root otherwise; the root is Custom when present, else the Data
        /// work path. For example, gate "G1", an empty build and FileDir "Notes" give
        /// FolderGate(Data, "G1") followed by "Notes\".
        /// </summary>
        public string PathToStore
        {
            get
            {
                string path_to_store = string.Empty;
                if (Custom.Length > 0)
                {
                    if (TheGate.Length > 0)
                    {
                        if (TheBuild.Length > 0)
                        {
                            path_to_store = WorkPath.FolderBuild(Custom, TheGate, TheBuild);
                        }
                        else
                        {
                            path_to_store = WorkPath.FolderGate(Custom, TheGate);
                        }
                    }
                    else
                    {
                        path_to_store = WorkPath.FolderRoot(Custom);
                    }
                }
                else
                {
                    if (TheGate.Length > 0)
                    {
                        if (TheBuild.Length > 0)
                        {
                            path_to_store = WorkPath.FolderBuild(WorkPathType.Data, TheGate, TheBuild);
                        }
                        else
                        {
                            path_to_store = WorkPath.FolderGate(WorkPathType.Data, TheGate);
                        }
                    }
                    else
                    {
                        path_to_store = WorkPath.FolderRoot(WorkPathType.Data);
                    }
                }
                if (FileDir.Length > 0)
                {
                    path_to_store += FileDir + "\\";
                }
                return path_to_store;
            }
        }

        /// <summary>
        /// Returns true when the setup file exists but cannot be read, has no Path value, has an
        /// empty path, or names a folder that does not exist; each of these cases shows one
        /// warning. When the setup file is absent it returns false and leaves Custom unchanged.
        /// r_path is joined directly to the file name, so it must end with a separator.
        /// </summary>
        public bool LoadCustomPath(string r_path, Form owner,
            InitFile parent_init, XmlElement lang_element, float grow_rate)
        {
            bool bad_custom = false;
            string custom_filepath = r_path + FileStore.CustomSetup;
            if (File.Exists(custom_filepath))
            {
                Packet custom_read = new Packet();
                try
                {
                    custom_read.TextIn(TextFile.Read(custom_filepath));
                }
                catch
                {
                    // Message texts come from the built-in language template first, then from
                    // lang_element when one is given; $File in the body is replaced by the setup
                    // file name.
                    XmlDocument msg_doc = LangManager.NewDocument;
                    FileStore.LangTemplate(msg_doc.DocumentElement);
                    string msg_title = LangManager.PullText(msg_doc.DocumentElement, "CustomErrHeading");
                    string msg_body = LangManager.PullText(msg_doc.DocumentElement, "CustomErrRead");
                    if (lang_element != null)
                    {
                        msg_title = LangManager.PullText(lang_element, "CustomErrHeading");
                        msg_body = LangManager.PullText(lang_element, "CustomErrRead");
                    }
                    msg_body = msg_body.Replace("$File", FileStore.CustomSetup);
                    MyMessageBox.Show(owner, msg_body, msg_title, MessageBoxButtons.OK, MessageBoxIcon.Warning, grow_rate, lang_element);
                    bad_custom = true;
                }
                if (!bad_custom)
                {
                    if (custom_read.TestValue("Path"))
                    {
                        string path = custom_read.GetString("Path").Trim();
                        if (path.Length > 0)
                        {
                            // The separator is added so Custom can be joined directly to folder
                            // names. For example, "C:\Data" becomes "C:\Data\" before the
                            // existence check.
                            if (path[path.Length - 1] != Path.DirectorySeparatorChar && path[path.Length - 1] != Path.AltDirectorySeparatorChar)
                            {
                                path += Path.DirectorySeparatorChar;
                            }
                            if (Directory.Exists(path))
                            {
                                Custom = path;
                            }
                            else
                            {
                                bad_custom = true;
                            }
                        }
                        else
                        {
                            bad_custom = true;
                        }
                    }
                    else
                    {
                        bad_custom = true;
                    }
                    // All three path failures share the CustomErrPath message; a read failure has
                    // already warned and skips this block through the outer !bad_custom test.
                    if (bad_custom)
                    {
                        XmlDocument msg_doc = LangManager.NewDocument;
                        FileStore.LangTemplate(msg_doc.DocumentElement);
                        string msg_title = LangManager.PullText(msg_doc.DocumentElement, "CustomErrHeading");
                        string msg_body = LangManager.PullText(msg_doc.DocumentElement, "CustomErrPath");
                        if (lang_element != null)
                        {
                            msg_title = LangManager.PullText(lang_element, "CustomErrHeading");
                            msg_body = LangManager.PullText(lang_element, "CustomErrPath");
                        }
                        msg_body = msg_body.Replace("$File", FileStore.CustomSetup);
                        MyMessageBox.Show(owner, msg_body, msg_title, MessageBoxButtons.OK, MessageBoxIcon.Warning, grow_rate, lang_element);
                        bad_custom = true;
                    }
                }
            }
            return bad_custom;
        }

        /// <summary>
        /// CreateDirectory also creates missing parent folders and does nothing when the folder
        /// already exists, so every operation calls Make first without needing its own checks.
        /// </summary>
        public void Make()
        {
            // make sure our store direcotry exits
            string file_dir = PathToStore;
            Directory.CreateDirectory(file_dir);

            // make sure our backup directory exists
            file_dir = PathToBackup;
            Directory.CreateDirectory(file_dir);
        }

        /// <summary>
        /// Moves the XML files from path, plus FileDir, into the store. When a name already exists
        /// in the store, the store's copy is kept and the source file is deleted. The source folder
        /// is then removed along with anything left in it. Any exception silently ends the move,
        /// leaving the files already moved in place. path must end with a separator because FileDir
        /// is appended to it directly.
        /// </summary>
        public void Move(string path)
        {
            try
            {
                // make sure our store directories exist
                Make();
                // the source path
                string move_dir = path;
                // see if we need to add a component to the path
                if (FileDir.Length > 0)
                {
                    move_dir += FileDir + "\\";
                }
                // check if the source path exists
                if (Directory.Exists(move_dir))
                {
                    // get destination path
                    string file_dir = PathToStore;
                    // get list of files to move
                    string[] file_list = Directory.GetFiles(move_dir, "*.XML");
                    foreach (string file_path in file_list)
                    {
                        // extract the file name
                        string file_name = Path.GetFileName(file_path);
                        string move_path = file_dir + file_name;
                        // check if the file exists in the destination
                        if (!File.Exists(move_path))
                        {
                            File.Move(file_path, move_path);
                        }
                        else
                        {
                            File.Delete(file_path);
                        }
                    }
                    // delete the source directory
                    Directory.Delete(move_dir, true);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns whatever FileStore.Select returns, and copies the possibly changed default name
        /// back into DefName. This wrapper does not catch exceptions.
        /// </summary>
        public string Select(Form owner,
            InitFile parent_init, XmlElement lang_element, float grow_rate)
        {
            // make sure our store direcotries exist
            Make();
            string file_dir = PathToStore;
            // prepare our nearly unchangeable inputs
            bool c_def = CanDef;
            string d_name = DefName;
            ArrayList col_list = Columns;
            // run our stateless selection form
            string ret = FileStore.Select(owner, parent_init, lang_element, grow_rate,
                FileDir, file_dir, c_def, ref d_name, col_list);
            // get our variable outputs
            DefName = d_name;
            return ret;
        }
        /// <summary>
        /// Converts the WPF owner window to a Form so the dialog can be parented, then runs the
        /// Form overload.
        /// </summary>
        public string Select(Window owner,
            InitFile parent_init, XmlElement lang_element, float grow_rate)
        {
            Form parent = UIThunk.WindowToForm(owner);
            return Select(parent, parent_init, lang_element, grow_rate);
        }

        /// <summary>
        /// Returns the loaded list, or an empty ArrayList after a StoreErrLoad warning when
        /// creating the folders or loading fails.
        /// </summary>
        public ArrayList Load(Form owner,
            InitFile parent_init, XmlElement lang_element, float grow_rate, string f_name)
        {
            // prepare our return value
            ArrayList data = new ArrayList();
            try
            {
                // make sure our store directories exist
                Make();
                // load the file data
                string file_dir = PathToStore;
                data = FileStore.Load(file_dir, f_name);
            }
            catch
            {
                // alert the user
                XmlDocument msg_doc = LangManager.NewDocument;
                FileStore.LangTemplate(msg_doc.DocumentElement);
                string msg_title = LangManager.PullText(msg_doc.DocumentElement, "StoreErrHeading");
                string msg_body = LangManager.PullText(msg_doc.DocumentElement, "StoreErrLoad");
                if (lang_element != null)
                {
                    msg_title = LangManager.PullText(lang_element, "StoreErrHeading");
                    msg_body = LangManager.PullText(lang_element, "StoreErrLoad");
                }
                MyMessageBox.Show(owner, msg_body, msg_title,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, grow_rate, lang_element);
            }
            return data;
        }
        public ArrayList Load(Window owner,
            InitFile parent_init, XmlElement lang_element, float grow_rate, string f_name)
        {
            Form parent = UIThunk.WindowToForm(owner);
            return Load(parent, parent_init, lang_element, grow_rate, f_name);
        }

        /// <summary>
        /// Unlike the other operations, this does not call Make, passes only FileDir rather than
        /// the full store path, and lets any exception reach the caller.
        /// </summary>
        public string NameTag(Form owner,
            InitFile parent_init, XmlElement lang_element, float grow_rate)
        {
            // get the file name
            string f_name = FileStore.NameTag(owner, parent_init, lang_element, grow_rate,
                FileDir);
            // send it back
            return f_name;
        }
        public string NameTag(Window owner,
            InitFile parent_init, XmlElement lang_element, float grow_rate)
        {
            Form parent = UIThunk.WindowToForm(owner);
            return NameTag(parent, parent_init, lang_element, grow_rate);
        }

        /// <summary>
        /// DefName is set only after FileStore.Save returns, so a failed save leaves it unchanged.
        /// It is filled only when CanDef is true and no default exists yet, so later saves under
        /// other names do not replace it.
        /// </summary>
        public void Save(Form owner,
            InitFile parent_init, XmlElement lang_element, float grow_rate, string f_name,
            ArrayList data)
        {
            try
            {
                // make sure our store directories exist
                Make();
                // save the file data
                string path_to_store = PathToStore;
                FileStore.Save(path_to_store, f_name, data);
                // save the new file name
                if (CanDef && (DefName.Length == 0))
                {
                    DefName = f_name;
                }
            }
            catch
            {
                // alert the user
                XmlDocument msg_doc = LangManager.NewDocument;
                FileStore.LangTemplate(msg_doc.DocumentElement);
                string msg_title = LangManager.PullText(msg_doc.DocumentElement, "StoreErrHeading");
                string msg_body = LangManager.PullText(msg_doc.DocumentElement, "StoreErrSave");
                if (lang_element != null)
                {
                    msg_title = LangManager.PullText(lang_element, "StoreErrHeading");
                    msg_body = LangManager.PullText(lang_element, "StoreErrSave");
                }
                MyMessageBox.Show(owner, msg_body, msg_title,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, grow_rate, lang_element);
            }
        }
        public void Save(Window owner,
            InitFile parent_init, XmlElement lang_element, float grow_rate, string f_name,
            ArrayList data)
        {
            Form parent = UIThunk.WindowToForm(owner);
            Save(parent, parent_init, lang_element, grow_rate, f_name, data);
        }

        /// <summary>
        /// Hands FileStore the build name, FileDir, the store path and the shared backup path; any
        /// failure, including one in Make, shows the StoreErrBackup warning.
        /// </summary>
        public void Backup(Form owner,
            InitFile parent_init, XmlElement lang_element, float grow_rate)
        {
            try
            {
                // make sure our store directories exist
                Make();
                // get our build path
                string b_path = TheBuild;
                // get the folder to be back up
                string file_dir = PathToStore;
                // get the path to backup
                string path_to_backup = PathToBackup;
                FileStore.Backup(owner, parent_init, lang_element, grow_rate,
                    b_path, FileDir, file_dir, path_to_backup);
            }
            catch
            {
                // alert the user
                XmlDocument msg_doc = LangManager.NewDocument;
                FileStore.LangTemplate(msg_doc.DocumentElement);
                string msg_title = LangManager.PullText(msg_doc.DocumentElement, "StoreErrHeading");
                string msg_body = LangManager.PullText(msg_doc.DocumentElement, "StoreErrBackup");
                if (lang_element != null)
                {
                    msg_title = LangManager.PullText(lang_element, "StoreErrHeading");
                    msg_body = LangManager.PullText(lang_element, "StoreErrBackup");
                }
                MyMessageBox.Show(owner, msg_body, msg_title,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, grow_rate, lang_element);
            }
        }
        public void Backup(Window owner,
            InitFile parent_init, XmlElement lang_element, float grow_rate)
        {
            Form parent = UIThunk.WindowToForm(owner);
            Backup(parent, parent_init, lang_element, grow_rate);
        }

        /// <summary>
        /// Passes the same arguments as Backup, in the same order, so a restore reads from the
        /// backup folder that Backup wrote to; any failure shows the StoreErrRestore warning.
        /// </summary>
        public void Restore(Form owner,
            InitFile parent_init, XmlElement lang_element, float grow_rate)
        {
            try
            {
                // make sure our store directories exist
                Make();
                // get our build path
                string b_path = TheBuild;
                // get the folder to be back up
                string file_dir = PathToStore;
                // get the path to backup
                string path_to_backup = PathToBackup;
                FileStore.Restore(owner, parent_init, lang_element, grow_rate,
                    b_path, FileDir, file_dir, path_to_backup);
            }
            catch
            {
                // alert the user
                XmlDocument msg_doc = LangManager.NewDocument;
                FileStore.LangTemplate(msg_doc.DocumentElement);
                string msg_title = LangManager.PullText(msg_doc.DocumentElement, "StoreErrHeading");
                string msg_body = LangManager.PullText(msg_doc.DocumentElement, "StoreErrRestore");
                if (lang_element != null)
                {
                    msg_title = LangManager.PullText(lang_element, "StoreErrHeading");
                    msg_body = LangManager.PullText(lang_element, "StoreErrRestore");
                }
                MyMessageBox.Show(owner, msg_body, msg_title,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, grow_rate, lang_element);
            }
        }
        public void Restore(Window owner,
            InitFile parent_init, XmlElement lang_element, float grow_rate)
        {
            Form parent = UIThunk.WindowToForm(owner);
            Restore(parent, parent_init, lang_element, grow_rate);
        }
    }
}
