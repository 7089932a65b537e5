using System.Drawing; // Rectangle
using System.Windows; // Window
using System.Windows.Forms; // Form

namespace Library
{
    /// <summary>
    /// Lets a WPF program use the dialogs, which are Windows Forms.
    /// </summary>
    public static class UIThunk
    {
        /// <summary>
        /// A hidden form in the window's place, to own dialogs that open over the window; null for
        /// no window.
        /// </summary>
        public static Form WindowToForm(Window owner)
        {
            Form form = null;
            if (owner != null)
            {
                form = new Form();
                form.StartPosition = FormStartPosition.Manual;
                form.ShowInTaskbar = false;
                form.Bounds = new Rectangle((int)owner.Left, (int)owner.Top, (int)owner.ActualWidth, (int)owner.ActualHeight);
            }
            return form;
        }
    }
}
