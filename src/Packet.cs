using System;
using System.Collections.Generic; // Dictionary
using System.Xml; // XmlDocument, XmlElement

namespace Library
{
    /// <summary>
    /// Named text values, read from "Name=Value" lines or from the elements of an XML data file.
    /// </summary>
    public class Packet
    {
        private Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>
        /// One "Name=Value" a line; blank lines are skipped and a line without "=" throws.
        /// </summary>
        public void TextIn(string text)
        {
            string[] line_list = text.Split('\r', '\n');
            foreach (string line in line_list)
            {
                if (line.Trim().Length > 0)
                {
                    int split_at = line.IndexOf('=');
                    if (split_at < 0)
                    {
                        throw new FormatException("No '=' in the line: " + line);
                    }
                    values[line.Substring(0, split_at).Trim()] = line.Substring(split_at + 1);
                }
            }
        }

        /// <summary>
        /// Reads the first element called name inside the root "Data" element: each of its child
        /// elements is a value, under the element's name, from its "Data" attribute. Malformed XML
        /// throws.
        /// </summary>
        public void MarkupIn(string text, string name)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);
            XmlElement ns_data = doc["Data"];
            if (ns_data != null && ns_data[name] != null)
            {
                foreach (XmlNode node in ns_data[name].ChildNodes)
                {
                    XmlElement value = node as XmlElement;
                    if (value != null)
                    {
                        values[value.Name] = value.GetAttribute("Data");
                    }
                }
            }
        }

        public bool TestValue(string name)
        {
            return values.ContainsKey(name);
        }

        /// <summary>
        /// The value, or an empty string when there is none.
        /// </summary>
        public string GetString(string name)
        {
            string value;
            if (!values.TryGetValue(name, out value))
            {
                value = string.Empty;
            }
            return value;
        }
    }
}
