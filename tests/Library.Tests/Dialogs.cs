using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;

// modal dialogs share one UI, so the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Library.Tests
{
    /// <summary>
    /// Answers the dialogs that the library opens from a WinForms Timer: each modal dialog that
    /// opens goes, in turn, to the next answer, and its caption and message are kept in Seen.
    /// Disposing it fails the test when an answer threw or was left unused, or a dialog came that
    /// no answer awaited.
    /// </summary>
    public sealed class Answers : IDisposable
    {
        public List<string> Seen = new List<string>();
        private Timer timer = new Timer();
        private Queue<Action<Form>> answer_queue;
        private List<Form> answered = new List<Form>();
        private Exception failure;

        public Answers(params Action<Form>[] answers)
        {
            answer_queue = new Queue<Action<Form>>(answers);
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !answered.Contains(f));
                if (dialog != null)
                {
                    answered.Add(dialog);
                    Label message = dialog.Controls.OfType<Label>().FirstOrDefault();
                    Seen.Add(dialog.Text + "|" + (message == null ? "" : message.Text));
                    try
                    {
                        // a dialog that no answer awaits fails the test, closed
                        Assert.NotEmpty(answer_queue);
                        answer_queue.Dequeue()(dialog);
                    }
                    catch (Exception e)
                    {
                        failure = e;
                        dialog.Close();
                    }
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
            if (failure != null)
            {
                throw failure;
            }
            Assert.Empty(answer_queue);
        }

        public static void Click(Form dialog, string button)
        {
            ((Button)dialog.Controls[button]).PerformClick();
        }

        public static Action<Form> Press(string button)
        {
            return dialog => Click(dialog, button);
        }

        public static ListView List(Form dialog)
        {
            return dialog.Controls.OfType<ListView>().Single();
        }

        /// <summary>
        /// The caption and message, as Seen keeps them, of a text of FileStore.LangTemplate.
        /// </summary>
        public static string Expected(string heading, string key)
        {
            XmlDocument doc = LangManager.NewDocument;
            FileStore.LangTemplate(doc.DocumentElement);
            return LangManager.PullText(doc.DocumentElement, heading) + "|"
                + LangManager.PullText(doc.DocumentElement, key).Replace("$File", FileStore.CustomSetup);
        }
    }

    /// <summary>
    /// Makes the folders and files that the tests use.
    /// </summary>
    public static class Files
    {
        /// <summary>
        /// A new empty folder, ending with a separator.
        /// </summary>
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "library-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A new folder holding a Custom.txt that names a store folder inside it.
        /// </summary>
        public static string NewRoot()
        {
            string root = NewFolder();
            Directory.CreateDirectory(root + "store");
            File.WriteAllText(root + FileStore.CustomSetup, "Path=" + root + "store\n");
            return root;
        }

        /// <summary>
        /// A store of quotes as a program sets it up, its root read from a Custom.txt.
        /// </summary>
        public static MyStore NewStore()
        {
            MyStore store = new MyStore();
            store.FileDir = "Quotes";
            store.CanDef = true;
            store.Columns = Columns("Name", "Customer\tPacket/Customer");
            store.LoadCustomPath(NewRoot(), null, null, null, 1.0f);
            return store;
        }

        public static ArrayList Columns(params string[] columns)
        {
            return new ArrayList(columns);
        }

        /// <summary>
        /// Writes a data file of one Packet holding the values, given as name and value in turn.
        /// </summary>
        public static string Packet(string folder, string name, params string[] values)
        {
            string xml = "<Data><Packet>";
            for (int v = 0; v < values.Length; v += 2)
            {
                xml += "<" + values[v] + " Data=\"" + values[v + 1] + "\"/>";
            }
            Directory.CreateDirectory(folder);
            File.WriteAllText(folder + name + ".XML", xml + "</Packet></Data>");
            return folder + name + ".XML";
        }
    }
}
