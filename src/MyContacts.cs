/*
 * Works out where contact files are stored and backed up, then lets the user pick a contact file
 * in a dialog and parses it into a Packet. LoadCustomPath may set Custom from a setup file, and
 * both path properties use it as the root; otherwise they use the default root. Select calls Make
 * to create both folders before opening the list dialog. Failures show localized message boxes:
 * the text comes from a template language document and is replaced by lang_element text when that
 * is given.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace Library
{
	public class MyContacts
	{
		/// <summary>
		/// Custom root folder, set by LoadCustomPath with a trailing separator; when empty, both
		/// path properties use the WorkPathType.FIRST root.
		/// </summary>
		public string Custom;
		/// <summary>
		/// TheGate and TheBuild narrow the store folder only when nonempty, and TheBuild is ignored
		/// unless TheGate is also set.
		/// </summary>
		public string TheGate;
		public string TheBuild;
		/// <summary>
		/// Subfolder appended to the store path only; the backup path never includes it.
		/// </summary>
		public string FileDir;
		public string SortBy;
		public ArrayList Columns;
	
		public MyContacts()
		{
			this.Custom = string.Empty;
			this.TheGate = string.Empty;
			this.TheBuild = string.Empty;
			this.FileDir = string.Empty;
			this.SortBy = string.Empty;
			this.Columns = new ArrayList();
		}
	
		/// <summary>
		/// The backup folder sits directly under the root and ignores gate, build and FileDir, so a
		/// root R gives R + "Backup\\".
		/// </summary>
		public string PathToBackup
		{
			get
			{
				string ret_val = string.Empty;
				if (this.Custom.Length > 0)
				{
					ret_val = WorkPath.FolderRoot(this.Custom);
				}
				else
				{
					ret_val = WorkPath.FolderRoot(WorkPathType.FIRST);
				}
				ret_val += "Backup\\";
				return ret_val;
			}
		}
		/// <summary>
		/// Uses the deepest folder the set fields allow, then appends FileDir. With Custom "C:\X\",
		/// TheGate "G", an empty TheBuild and FileDir "F", the result is FolderGate("C:\X\", "G") +
		/// "F\\".
		/// </summary>
		public string PathToStore
		{
			get
			{
				string ret_val = string.Empty;
				if (this.Custom.Length > 0)
				{
					if (this.TheGate.Length > 0)
					{
						if (this.TheBuild.Length > 0)
						{
							ret_val = WorkPath.FolderBuild(this.Custom, this.TheGate, this.TheBuild);
						}
						else
						{
							ret_val = WorkPath.FolderGate(this.Custom, this.TheGate);
						}
					}
					else
					{
						ret_val = WorkPath.FolderRoot(this.Custom);
					}
				}
				else
				{
					if (this.TheGate.Length > 0)
					{
						if (this.TheBuild.Length > 0)
						{
							ret_val = WorkPath.FolderBuild(WorkPathType.FIRST, this.TheGate, this.TheBuild);
						}
						else
						{
							ret_val = WorkPath.FolderGate(WorkPathType.FIRST, this.TheGate);
						}
					}
					else
					{
						ret_val = WorkPath.FolderRoot(WorkPathType.FIRST);
					}
				}
				if (this.FileDir.Length > 0)
				{
					ret_val += this.FileDir + "\\";
				}
				return ret_val;
			}
		}
	
		/// <summary>
		/// Returns true on error. If the setup file is missing, it returns false and leaves Custom
		/// unchanged, so the default root stays in effect.
		/// </summary>
		public bool LoadCustomPath(string r_path, Form owner, InitFile parent_init, XmlElement lang_element, float grow_rate)
		{
			bool err = false;
			string fn = r_path + FileStore.CustomSetup;
			if (File.Exists(fn))
			{
				Packet data = new Packet();
				try
				{
					data.TextIn(TextFile.Read(fn));
				}
				catch
				{
					// Default wording comes from the template, and lang_element overrides it when
					// present.
					XmlDocument lang_doc = LangManager.NewDocument;
					FileStore.LangTemplate(lang_doc.DocumentElement);
					string title = LangManager.PullText(lang_doc.DocumentElement, "CustomErrHeading");
					string mess = LangManager.PullText(lang_doc.DocumentElement, "CustomErrRead");
			
					if (lang_element != null)
					{
						title = LangManager.PullText(lang_element, "CustomErrHeading");
						mess = LangManager.PullText(lang_element, "CustomErrRead");
					}
					mess = mess.Replace("$File",FileStore.CustomSetup);
					MyMessageBox.Show(owner, mess, title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, grow_rate, lang_element);
					err = true;
				}
				if (!err)
				{
					// A missing Path key, a blank value or a directory that doesn't exist all set
					// err and leave Custom as it was.
					if (data.TestValue("Path"))
					{
						string path = data.GetString("Path").Trim();
						if (path.Length > 0)
						{
							// Adds a trailing separator so the root ends with one. For example,
							// "D:\Data" becomes "D:\Data\" before the existence check.
							if ((path[path.Length-1] != Path.DirectorySeparatorChar) && (path[path.Length-1] != Path.AltDirectorySeparatorChar))
							{
								path += Path.DirectorySeparatorChar;
							}
							if (Directory.Exists(path))
							{
								this.Custom = path;
							}
							else
							{
								err = true;
							}
						}
						else
						{
							err = true;
						}
					}
					else
					{
						err = true;
					}
					if (err)
					{
						XmlDocument lang_doc = LangManager.NewDocument;
						FileStore.LangTemplate(lang_doc.DocumentElement);
						string title = LangManager.PullText(lang_doc.DocumentElement, "CustomErrHeading");
						string mess = LangManager.PullText(lang_doc.DocumentElement, "CustomErrPath");
			
						if (lang_element != null)
						{
							title = LangManager.PullText(lang_element, "CustomErrHeading");
							mess = LangManager.PullText(lang_element, "CustomErrPath");
						}
						mess = mess.Replace("$File",FileStore.CustomSetup);
						MyMessageBox.Show(owner, mess, title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, grow_rate, lang_element);
						err = true;
					}
				}
			}
			return err;
		}
	
		/// <summary>
		/// Creates the store and backup folders. Directory.CreateDirectory does nothing for folders
		/// that already exist, so repeated calls succeed.
		/// </summary>
		public void Make()
		{
			string dir = this.PathToStore;
			Directory.CreateDirectory(dir);
			string backup = this.PathToBackup;
			Directory.CreateDirectory(backup);
		}
	
		/// <summary>
		/// Returns null when the dialog is cancelled, nothing is selected or the file fails to
		/// load.
		/// </summary>
		public Packet Select(Form parent_form, InitFile parent_init, XmlElement lang_element, float grow_rate, StateList s_list)
		{
			Packet ret_val = null;
			Make();
			FormContactList fl = new FormContactList(grow_rate, s_list, this.PathToStore, this.PathToBackup, this.SortBy, this.Columns);
			if (lang_element != null)
			{
				LangManager.PullControl(lang_element, fl);
			}
			// Links the dialog's settings to the caller's InitFile.
			fl.Init.Parent = parent_init;
		
			if (fl.ShowDialog(parent_form) == DialogResult.OK)
			{
				string file_name = fl.Selected;
				if (file_name.Length > 0)
				{
					Packet data = new Packet();
					try
					{
						// A file that cannot be read or parsed warns the user and yields null, as
						// when the dialog was cancelled or nothing was picked.
						data.MarkupIn(TextFile.Read(file_name), "Packet");
						ret_val = data;
					}
					catch
					{
						XmlDocument lang_doc = LangManager.NewDocument;
						FileStore.LangTemplate(lang_doc.DocumentElement);
						string title = LangManager.PullText(lang_doc.DocumentElement, "StoreErrHeading");
						string mess = LangManager.PullText(lang_doc.DocumentElement, "StoreErrLoad");
						if (lang_element != null)
						{
							title = LangManager.PullText(lang_element, "StoreErrHeading");
							mess = LangManager.PullText(lang_element, "StoreErrLoad");
						}
						MyMessageBox.Show(parent_form, mess, title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, grow_rate, lang_element);
					}
				}
			}
			// Disposes the dialog only after its Selected value has been read.
			fl.Dispose();
			return ret_val;
		}
	
		/// <summary>
		/// WPF overload: converts the window to a Form owner and delegates to the Forms version.
		/// </summary>
		public Packet Select(System.Windows.Window owner, InitFile parent_init, XmlElement lang_element, float grow_rate, StateList s_list)
		{
			Form f = UIThunk.WindowToForm(owner);
			return Select(f, parent_init, lang_element, grow_rate, s_list);
		}
	}
}
