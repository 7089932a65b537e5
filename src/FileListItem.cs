/*
 * Builds one display row for an XML data file in a file list. It records the file's path, name and
 * timestamps, then fills one text cell and one alignment code for each requested column. Each
 * column spec is a tab-separated string: the second token is a slash-separated path of element
 * names under the document's top-level Data element, and the third token picks a number, money,
 * percent or date format. A spec with no path shows the file name instead. Compare orders two rows
 * cell by cell, so rows built from the same column list sort consistently.
 */
using System;
using System.Linq;
using System.Text;
using System.IO; // File, FileStream
using System.Xml; // XmlDocument

namespace Library
{
    public class FileListItem
    {
        public string FilePath;
        public string FileName;
        public DateTime DateCreate;
        public DateTime DateWrite;
        /// <summary>
        /// Cell text, one per column spec, or a single cell holding the file name when no specs
        /// were given.
        /// </summary>
        public string[] ColData;
        /// <summary>
        /// Alignment code per cell as set by the constructor: 0 is left, 1 is center and 2 is
        /// right.
        /// </summary>
        public int[] ColAlign;

        /// <summary>
        /// col_list must not be null and each entry must be a string; the first tab token of a spec
        /// is never read here. For example, the spec "Count\tInfo/Total\tI" reads the Data
        /// attribute of element Info/Total under Data and shows it as a right-aligned integer.
        /// </summary>
        public FileListItem(string f_path, string f_name, System.Collections.ArrayList col_list)
        {
            this.FilePath = f_path;
            this.FileName = f_name;
            this.DateCreate = File.GetCreationTime(f_path);
            this.DateWrite = File.GetLastWriteTime(f_path);
            int col_count = col_list.Count;
            if (col_count > 0)
            {
                this.ColData = new string[col_count];
                this.ColAlign = new int[col_count];
                // Cells default to empty text and left alignment, so a column whose path is
                // missing from the XML, or whose element lacks a Data attribute, stays blank.
                for (int c = 0; c < col_count; c++)
                {
                    ColData[c] = string.Empty;
                    ColAlign[c] = 0;
                }
                // The file is opened and parsed only when at least one column is requested, so a
                // name-only row never touches the file contents. The bytes are decoded as UTF-8,
                // and a file that is not well-formed XML makes LoadXml throw out of the
                // constructor.
                FileStream file_read = new FileStream(f_path, FileMode.Open, FileAccess.Read);
                int file_size = (int)file_read.Length;
                byte[] file_data = new byte[file_size];
                file_read.Read(file_data, 0, file_size);
                file_read.Close();
                string file_text = new UTF8Encoding().GetString(file_data, 0, file_size);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(file_text);
                // Null when the document has no top-level Data element; every path column then
                // keeps its blank cell.
                XmlElement ns_data = doc["Data"];
                for (int c = 0; c < col_count; c++)
                {
                    string s_col = (string)col_list[c];
                    string[] col_tok = s_col.Split('\t');
                    // A spec with more than three tab tokens is skipped entirely and keeps its
                    // blank cell.
                    if (col_tok.Length == 1 || col_tok.Length == 2 || col_tok.Length == 3)
                    {
                        string path = string.Empty;
                        if (col_tok.Length > 1)
                        {
                            path = col_tok[1].Trim();
                        }
                        string type = string.Empty;
                        if (col_tok.Length > 2)
                        {
                            type = col_tok[2].Trim();
                        }
                        // An empty or whitespace-only path token means the column shows the file
                        // name, left aligned.
                        if (path.Length > 0)
                        {
                            if (ns_data != null)
                            {
                                string[] path_split = path.Split('/');
                                XmlElement here = ns_data;
                                // Each segment descends to the first child element with that name.
                                // A missing segment breaks the walk and leaves the cell blank;
                                // only the last segment's element is read.
                                for (int k = 0; k < path_split.Length; k++)
                                {
                                    XmlElement there = here[path_split[k]];
                                    if (there == null)
                                    {
                                        break;
                                    }
                                    else if (k == path_split.Length - 1)
                                    {
                                        // Only the final element's Data attribute supplies the
                                        // text; an element without one leaves the cell blank.
                                        if (there.HasAttribute("Data"))
                                        {
                                            string part_text = there.GetAttribute("Data");
                                            int part_align = 0; // left
                                            if (type.Length > 0)
                                            {
                                                if (type.StartsWith("I") || type.StartsWith("i"))
                                                {
                                                    part_text = TextForm.SetInteger(MyConvert.ToInt32(part_text));
                                                    part_align = 2; // right
                                                }
                                                else if (type.StartsWith("D") || type.StartsWith("d"))
                                                {
                                                    // The digits after the type letter give the count
                                                    // passed to SetReal. For example, "D2" passes 2, and
                                                    // a bare "D" passes 0.
                                                    int data_count = 0;
                                                    if (type.Length > 1)
                                                    {
                                                        data_count = MyConvert.ToInt32(type.Substring(1));
                                                    }
                                                    part_text = TextForm.SetReal(MyConvert.ToDecimal(part_text), data_count);
                                                    part_align = 2; // right
                                                }
                                                else if (type.StartsWith("$"))
                                                {
                                                    int data_count = 0;
                                                    if (type.Length > 1)
                                                    {
                                                        data_count = MyConvert.ToInt32(type.Substring(1));
                                                    }
                                                    part_text = TextForm.SetDollar(MyConvert.ToDecimal(part_text), data_count);
                                                    part_align = 2; // right
                                                }
                                                else if (type.StartsWith("%"))
                                                {
                                                    int data_count = 0;
                                                    if (type.Length > 1)
                                                    {
                                                        data_count = MyConvert.ToInt32(type.Substring(1));
                                                    }
                                                    part_text = TextForm.SetPercent(MyConvert.ToDecimal(part_text), data_count);
                                                    part_align = 2; // right
                                                }
                                                else if (type.StartsWith("#"))
                                                {
                                                    // The rest of the type is a DateTime format string,
                                                    // defaulting to "d" for the short date pattern; for
                                                    // example, "#yyyy-MM-dd" formats with that custom
                                                    // pattern. Dates are centered.
                                                    string date_type = "d";
                                                    if (type.Length > 1)
                                                    {
                                                        date_type = type.Substring(1);
                                                    }
                                                    part_text = MyConvert.ToDateTime(part_text).ToString(date_type);
                                                    part_align = 1; // center
                                                }
                                            }
                                            ColData[c] = part_text;
                                            ColAlign[c] = part_align;
                                        }
                                    }
                                    else
                                    {
                                        here = there;
                                    }
                                }
                            }
                        }
                        else
                        {
                            this.ColData[c] = f_name;
                            this.ColAlign[c] = 0;
                        }
                    }
                }
            }
            else
            {
                this.ColData = new string[1];
                this.ColAlign = new int[1];
                this.ColData[0] = f_name;
                this.ColAlign[0] = 0;
            }
        }

        /// <summary>
        /// Returns the first nonzero case-insensitive comparison of corresponding cells, checking
        /// only as many cells as the shorter row holds, and 0 when all of those match. For example,
        /// ["b","x"] against ["B","a"] ties on the first cell, then "x" sorts after "a", giving a
        /// positive result.
        /// </summary>
        public int Compare(FileListItem that)
        {
            int cmp = 0;
            int max_count = Math.Min(this.ColData.Length, that.ColData.Length);
            for (int c = 0; c < max_count; c++)
            {
                cmp = string.Compare(this.ColData[c], that.ColData[c], true/*ignore_case*/);
                if (cmp != 0)
                {
                    break;
                }
            }
            return cmp;
        }
    }
}
