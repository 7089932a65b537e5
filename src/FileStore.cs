using System;
using System.Collections; // ArrayList
using System.Collections.Generic; // List
using System.Drawing; // Font, Rectangle, Size, SizeF
using System.IO; // Directory, File, Path
using System.Text; // UTF8Encoding
using System.Windows.Forms; // Form, ListView, Button, TextBox
using System.Xml; // XmlDocument, XmlElement

namespace Library
{
    /// <summary>
    /// The stateless work behind MyStore and MyContacts: the files of a store folder, their
    /// dialogs, and their backup. Its file work throws on failure; the callers warn the user.
    /// </summary>
    public static class FileStore
    {
        /// <summary>
        /// The custom setup file, with one line "Path=folder" naming the root of the stores.
        /// </summary>
        public const string CustomSetup = "Custom.txt";

        /// <summary>
        /// Appends the English text of every key the library reads, one child element a key. The
        /// keys named as controls set the texts of the dialogs.
        /// </summary>
        public static void LangTemplate(XmlElement lang_element)
        {
            string[] key_text =
            {
                "CustomErrHeading", "Custom Setup",
                "CustomErrRead", "The custom setup file $File cannot be read.",
                "CustomErrPath", "The custom setup file $File does not name a folder that exists.",
                "StoreErrHeading", "File Store",
                "StoreErrLoad", "The file cannot be loaded.",
                "StoreErrSave", "The file cannot be saved.",
                "StoreErrBackup", "The files cannot be backed up.",
                "StoreErrRestore", "The files cannot be restored from the backup folder.",
                "StoreHeading", "File Store",
                "BackupAsk", "Copy the files to the backup folder, replacing the copies there?",
                "RestoreAsk", "Copy the files back from the backup folder, replacing those in use?",
                "FileSelect", "Select a File",
                "FileName", "Name the File",
                "ContactSelect", "Select a Contact",
                "OK", "OK",
                "Cancel", "Cancel",
                "Default", "Default",
                "Yes", "Yes",
                "No", "No"
            };
            for (int k = 0; k < key_text.Length; k += 2)
            {
                XmlElement text_element = lang_element.OwnerDocument.CreateElement(key_text[k]);
                text_element.InnerText = key_text[k + 1];
                lang_element.AppendChild(text_element);
            }
        }

        /// <summary>
        /// Writes the lines into file_dir + f_name + ".XML" as UTF-8 without a byte order mark.
        /// </summary>
        public static void Save(string file_dir, string f_name, ArrayList data)
        {
            string[] line_list = (string[])data.ToArray(typeof(string));
            File.WriteAllLines(file_dir + f_name + ".XML", line_list, new UTF8Encoding(false));
        }

        public static ArrayList Load(string file_dir, string f_name)
        {
            return new ArrayList(File.ReadAllLines(file_dir + f_name + ".XML"));
        }

        /// <summary>
        /// Lists the files of file_dir with the columns and returns the name picked with OK, or an
        /// empty string. When can_def, the Default button makes the selected file def_name.
        /// </summary>
        public static string Select(Form owner, InitFile parent_init, XmlElement lang_element,
            float grow_rate, string f_dir, string file_dir, bool can_def, ref string def_name,
            ArrayList col_list)
        {
            Form dialog = new Form();
            dialog.Name = "FileSelect";
            ListView file_view = ListDialog(dialog, file_dir, col_list, string.Empty);
            Font bold_font = new Font(file_view.Font, FontStyle.Bold);
            foreach (ListViewItem item in file_view.Items)
            {
                if (((FileListItem)item.Tag).FileName == def_name)
                {
                    item.Font = bold_font;
                    item.Selected = true;
                }
            }
            string new_def = def_name;
            if (can_def)
            {
                Button def_button = AddButton(dialog, "Default", DialogResult.None, 3);
                def_button.Click += delegate
                {
                    if (file_view.SelectedItems.Count > 0)
                    {
                        foreach (ListViewItem item in file_view.Items)
                        {
                            item.Font = file_view.Font;
                        }
                        file_view.SelectedItems[0].Font = bold_font;
                        new_def = ((FileListItem)file_view.SelectedItems[0].Tag).FileName;
                    }
                };
            }
            Dress(dialog, lang_element, grow_rate);
            string f_name = string.Empty;
            if (dialog.ShowDialog(owner) == DialogResult.OK && file_view.SelectedItems.Count > 0)
            {
                f_name = ((FileListItem)file_view.SelectedItems[0].Tag).FileName;
            }
            def_name = new_def;
            dialog.Dispose();
            bold_font.Dispose();
            return f_name;
        }

        /// <summary>
        /// Asks for a file name; gives the trimmed name, or an empty string on Cancel.
        /// </summary>
        public static string NameTag(Form owner, InitFile parent_init, XmlElement lang_element,
            float grow_rate, string f_dir)
        {
            Form dialog = new Form();
            dialog.Name = "FileName";
            Frame(dialog, new Size(300, 82));
            TextBox name_box = new TextBox();
            name_box.Bounds = new Rectangle(12, 12, 276, 20);
            dialog.Controls.Add(name_box);
            dialog.AcceptButton = AddButton(dialog, "OK", DialogResult.OK, 2);
            dialog.CancelButton = AddButton(dialog, "Cancel", DialogResult.Cancel, 1);
            Dress(dialog, lang_element, grow_rate);
            string f_name = string.Empty;
            if (dialog.ShowDialog(owner) == DialogResult.OK)
            {
                f_name = name_box.Text.Trim();
            }
            dialog.Dispose();
            return f_name;
        }

        /// <summary>
        /// After a Yes, copies the files of file_dir into the backup folder, replacing the copies
        /// there.
        /// </summary>
        public static void Backup(Form owner, InitFile parent_init, XmlElement lang_element,
            float grow_rate, string b_path, string f_dir, string file_dir, string path_to_backup)
        {
            if (Ask(owner, lang_element, grow_rate, "BackupAsk"))
            {
                string backup_dir = BackupDir(b_path, f_dir, path_to_backup);
                Directory.CreateDirectory(backup_dir);
                CopyFiles(file_dir, backup_dir);
            }
        }

        /// <summary>
        /// After a Yes, copies the files of the backup folder into file_dir, replacing the files
        /// there; a missing backup folder throws.
        /// </summary>
        public static void Restore(Form owner, InitFile parent_init, XmlElement lang_element,
            float grow_rate, string b_path, string f_dir, string file_dir, string path_to_backup)
        {
            if (Ask(owner, lang_element, grow_rate, "RestoreAsk"))
            {
                CopyFiles(BackupDir(b_path, f_dir, path_to_backup), file_dir);
            }
        }

        /// <summary>
        /// The backup folder of one store: the shared backup folder, then the build and FileDir
        /// where they are set.
        /// </summary>
        private static string BackupDir(string b_path, string f_dir, string path_to_backup)
        {
            string backup_dir = path_to_backup;
            if (b_path.Length > 0)
            {
                backup_dir += b_path + "\\";
            }
            if (f_dir.Length > 0)
            {
                backup_dir += f_dir + "\\";
            }
            return backup_dir;
        }

        private static void CopyFiles(string from_dir, string to_dir)
        {
            foreach (string file_path in Directory.GetFiles(from_dir, "*.XML"))
            {
                File.Copy(file_path, to_dir + Path.GetFileName(file_path), true);
            }
        }

        /// <summary>
        /// Asks the question under key with Yes and No; true for Yes.
        /// </summary>
        private static bool Ask(Form owner, XmlElement lang_element, float grow_rate, string key)
        {
            XmlDocument msg_doc = LangManager.NewDocument;
            LangTemplate(msg_doc.DocumentElement);
            string msg_title = LangManager.PullText(msg_doc.DocumentElement, "StoreHeading");
            string msg_body = LangManager.PullText(msg_doc.DocumentElement, key);
            if (lang_element != null)
            {
                msg_title = LangManager.PullText(lang_element, "StoreHeading");
                msg_body = LangManager.PullText(lang_element, key);
            }
            return MyMessageBox.Show(owner, msg_body, msg_title, MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, grow_rate, lang_element) == DialogResult.Yes;
        }

        /// <summary>
        /// Fills dialog with a list of the files of file_dir over OK and Cancel buttons, one row
        /// a file that FileListItem can read, sorted by the column titled sort_by, then by
        /// FileListItem.Compare. Each row's Tag is its FileListItem.
        /// </summary>
        internal static ListView ListDialog(Form dialog, string file_dir, ArrayList col_list, string sort_by)
        {
            Frame(dialog, new Size(480, 320));
            List<FileListItem> row_list = new List<FileListItem>();
            foreach (string file_path in Directory.GetFiles(file_dir, "*.XML"))
            {
                try
                {
                    row_list.Add(new FileListItem(file_path, Path.GetFileNameWithoutExtension(file_path), col_list));
                }
                catch
                {
                    // a file that cannot be read is left out
                }
            }
            // the titles are the first part of each column, or "Name" for the name alone
            string[] title_list = { "Name" };
            if (col_list.Count > 0)
            {
                title_list = new string[col_list.Count];
                for (int c = 0; c < col_list.Count; c++)
                {
                    title_list[c] = ((string)col_list[c]).Split('\t')[0].Trim();
                }
            }
            int sort_col = -1;
            if (sort_by.Length > 0)
            {
                sort_col = Array.IndexOf(title_list, sort_by);
            }
            row_list.Sort(delegate (FileListItem a, FileListItem b)
            {
                int cmp = 0;
                if (sort_col >= 0)
                {
                    cmp = string.Compare(a.ColData[sort_col], b.ColData[sort_col], true/*ignore_case*/);
                }
                if (cmp == 0)
                {
                    cmp = a.Compare(b);
                }
                return cmp;
            });
            ListView file_view = new ListView();
            file_view.View = View.Details;
            file_view.FullRowSelect = true;
            file_view.MultiSelect = false;
            file_view.HideSelection = false;
            file_view.Bounds = new Rectangle(12, 12, 456, 261);
            HorizontalAlignment[] align_list = { HorizontalAlignment.Left, HorizontalAlignment.Center, HorizontalAlignment.Right };
            for (int c = 0; c < title_list.Length; c++)
            {
                // a column takes the alignment of its typed values; rows without a value are left
                int align = 0;
                foreach (FileListItem row in row_list)
                {
                    align = Math.Max(align, row.ColAlign[c]);
                }
                file_view.Columns.Add(title_list[c], 440 / title_list.Length, align_list[align]);
            }
            foreach (FileListItem row in row_list)
            {
                ListViewItem item = new ListViewItem(row.ColData);
                item.Tag = row;
                file_view.Items.Add(item);
            }
            dialog.Controls.Add(file_view);
            dialog.AcceptButton = AddButton(dialog, "OK", DialogResult.OK, 2);
            dialog.CancelButton = AddButton(dialog, "Cancel", DialogResult.Cancel, 1);
            return file_view;
        }

        /// <summary>
        /// Makes dialog a fixed dialog of that client size, centred over its owner.
        /// </summary>
        internal static void Frame(Form dialog, Size client_size)
        {
            dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
            dialog.MinimizeBox = false;
            dialog.MaximizeBox = false;
            dialog.ShowInTaskbar = false;
            dialog.StartPosition = FormStartPosition.CenterParent;
            dialog.ClientSize = client_size;
        }

        /// <summary>
        /// Adds a button named name along the bottom of the dialog, place buttons from the right.
        /// </summary>
        internal static Button AddButton(Form dialog, string name, DialogResult result, int place)
        {
            Button button = new Button();
            button.Name = name;
            button.Text = name;
            button.DialogResult = result;
            button.Bounds = new Rectangle(dialog.ClientSize.Width - place * 81 - 6, dialog.ClientSize.Height - 35, 75, 23);
            dialog.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Sets the dialog's English texts, then those of lang_element when it is given, and grows
        /// the dialog by grow_rate.
        /// </summary>
        internal static void Dress(Form dialog, XmlElement lang_element, float grow_rate)
        {
            XmlDocument lang_doc = LangManager.NewDocument;
            LangTemplate(lang_doc.DocumentElement);
            LangManager.PullControl(lang_doc.DocumentElement, dialog);
            if (lang_element != null)
            {
                LangManager.PullControl(lang_element, dialog);
            }
            dialog.Scale(new SizeF(grow_rate, grow_rate));
        }
    }
}
