using System.Collections; // ArrayList
using System.Windows.Forms; // Form, ListView

namespace Library
{
    /// <summary>
    /// The contact picker: lists the contact files of the store like FileStore.Select, sorted by
    /// the column titled sort_by first.
    /// </summary>
    public class FormContactList : Form
    {
        /// <summary>
        /// The picker's own settings; the caller points their Parent at its own.
        /// </summary>
        public InitFile Init;
        private ListView file_view;

        public FormContactList(float grow_rate, StateList s_list, string path_to_store,
            string path_to_backup, string sort_by, ArrayList col_list)
        {
            Init = new InitFile();
            Name = "ContactSelect";
            file_view = FileStore.ListDialog(this, path_to_store, col_list, sort_by);
            FileStore.Dress(this, null, grow_rate);
        }

        /// <summary>
        /// The full path of the selected contact file, or an empty string when none is selected.
        /// </summary>
        public string Selected
        {
            get
            {
                string f_path = string.Empty;
                if (file_view.SelectedItems.Count > 0)
                {
                    f_path = ((FileListItem)file_view.SelectedItems[0].Tag).FilePath;
                }
                return f_path;
            }
        }
    }
}
