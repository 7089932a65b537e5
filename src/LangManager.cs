using System.Windows.Forms; // Control
using System.Xml; // XmlDocument, XmlElement

namespace Library
{
    /// <summary>
    /// Reads user texts from a language element: one child element a key, its text the user text.
    /// </summary>
    public static class LangManager
    {
        /// <summary>
        /// A new document with one empty root element, to be filled by a template.
        /// </summary>
        public static XmlDocument NewDocument
        {
            get
            {
                XmlDocument doc = new XmlDocument();
                doc.AppendChild(doc.CreateElement("Lang"));
                return doc;
            }
        }

        /// <summary>
        /// The text of lang_element's child element key, or an empty string when there is none.
        /// </summary>
        public static string PullText(XmlElement lang_element, string key)
        {
            string text = string.Empty;
            XmlElement text_element = lang_element[key];
            if (text_element != null)
            {
                text = text_element.InnerText;
            }
            return text;
        }

        /// <summary>
        /// Sets the text of the control and of every control inside it that has a child element of
        /// lang_element under its name.
        /// </summary>
        public static void PullControl(XmlElement lang_element, Control control)
        {
            if (control.Name.Length > 0 && lang_element[control.Name] != null)
            {
                control.Text = PullText(lang_element, control.Name);
            }
            foreach (Control child in control.Controls)
            {
                PullControl(lang_element, child);
            }
        }
    }
}
