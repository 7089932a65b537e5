/*
 * Builds and shows a modal message box as a plain form. The buttons value is turned into a list of
 * results and the icon value into a system icon. The label is measured first, so the box is sized
 * to fit the wider of the text and the row of buttons. Each button is named after its result, so
 * Dress can take its text from the language keys. Dress then scales the box by grow_rate.
 */
using System;
using System.Drawing; // Icon, Point, Rectangle, Size, SystemIcons
using System.Windows.Forms; // Form, Label, MessageBoxButtons, MessageBoxIcon
using System.Xml; // XmlElement

namespace Library
{
    public static class MyMessageBox
    {
        /// <summary>
        /// Shows text under caption over owner and returns the result of the button pressed. Each
        /// button is named as its result, so lang_element can give its text; the box grows by
        /// grow_rate.
        /// </summary>
        public static DialogResult Show(Form owner, string text, string caption,
            MessageBoxButtons buttons, MessageBoxIcon icon, float grow_rate, XmlElement lang_element)
        {
            // Any buttons value the switch does not name, OK among them, keeps this single OK
            // button.
            DialogResult[] result_list = { DialogResult.OK };
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    result_list = new DialogResult[] { DialogResult.OK, DialogResult.Cancel };
                    break;
                case MessageBoxButtons.YesNo:
                    result_list = new DialogResult[] { DialogResult.Yes, DialogResult.No };
                    break;
                case MessageBoxButtons.YesNoCancel:
                    result_list = new DialogResult[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                    break;
                case MessageBoxButtons.RetryCancel:
                    result_list = new DialogResult[] { DialogResult.Retry, DialogResult.Cancel };
                    break;
                case MessageBoxButtons.AbortRetryIgnore:
                    result_list = new DialogResult[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                    break;
            }
            // Other icon values, such as None, leave box_icon null, so no picture is added.
            Icon box_icon = null;
            switch (icon)
            {
                case MessageBoxIcon.Warning:
                    box_icon = SystemIcons.Warning;
                    break;
                case MessageBoxIcon.Error:
                    box_icon = SystemIcons.Error;
                    break;
                case MessageBoxIcon.Question:
                    box_icon = SystemIcons.Question;
                    break;
                case MessageBoxIcon.Information:
                    box_icon = SystemIcons.Information;
                    break;
            }
            Form box = new Form();
            box.Text = caption;
            if (box_icon != null)
            {
                PictureBox icon_box = new PictureBox();
                icon_box.Bounds = new Rectangle(12, 12, 32, 32);
                icon_box.Image = box_icon.ToBitmap();
                box.Controls.Add(icon_box);
            }
            Label text_label = new Label();
            text_label.AutoSize = true;
            text_label.MaximumSize = new Size(400, 0);
            text_label.Location = new Point(56, 12);
            text_label.Text = text;
            box.Controls.Add(text_label);
            // With AutoSize on and a maximum width of 400, long text wraps, so a long message
            // makes the label taller rather than wider.
            Size text_size = text_label.PreferredSize;
            // The width takes the larger of the label's right edge plus margin (68 + text width)
            // and the button row (12 + 81 a button). For YesNo with 200-pixel text, that is
            // max(268, 174) = 268. The height is at least 44 for the icon, plus 47 for the button
            // row.
            FileStore.Frame(box, new Size(Math.Max(68 + text_size.Width, 12 + 81 * result_list.Length),
                Math.Max(44, 12 + text_size.Height) + 47));
            for (int b = 0; b < result_list.Length; b++)
            {
                // place counts down, so the first result sits leftmost. For YesNo, Yes goes at
                // place 2 and No at place 1, next to the right edge.
                Button button = FileStore.AddButton(box, result_list[b].ToString(), result_list[b], result_list.Length - b);
                // the first button answers Enter, the last Escape
                if (b == 0)
                {
                    box.AcceptButton = button;
                }
                // With the single OK button, that one button answers both Enter and Escape.
                box.CancelButton = button;
            }
            // Dress must follow the buttons, because it sets texts by walking the controls by name
            // and then scales every control added so far.
            FileStore.Dress(box, lang_element, grow_rate);
            DialogResult result = box.ShowDialog(owner);
            box.Dispose();
            return result;
        }
    }
}
