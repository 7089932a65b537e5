/*
 * Exercises MyStore and MyContacts: how their paths combine a root, gate, build and FileDir, how
 * the root is read from the setup file, and how files are moved, saved, loaded, named, picked,
 * backed up and restored. Most tests begin with Files.NewStore, whose Custom is the "store/"
 * folder inside a new temp root. Any call that opens a modal dialog runs inside an Answers, which
 * presses the given buttons in order and records each caption and message. Disposing that Answers
 * fails the test if an answer was left unused or a dialog appeared that nothing answered.
 */
using System.Collections;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Library.Tests
{
    public class StoreTests
    {
        /// <summary>
        /// Builds the ArrayList form in which Save takes lines and Load returns them.
        /// </summary>
        private static ArrayList Lines(params string[] lines)
        {
            return new ArrayList(lines);
        }

        [Fact]
        public void PathsFollowTheRootGateBuildAndFileDir()
        {
            MyStore store = Files.NewStore();
            string root = store.Custom;
            store.TheBuild = "B1";
            // A build without a gate adds nothing: the path is the root plus FileDir alone.
            Assert.Equal(root + "Quotes\\", store.PathToStore);
            store.TheGate = "G1";
            // Once a gate is set, both gate and build are inserted, but the backup folder stays
            // directly under the root.
            Assert.Equal(root + "G1\\B1\\Quotes\\", store.PathToStore);
            Assert.Equal(root + "Backup\\", store.PathToBackup);
            store.Make();
            // Make creates both the store folder and the backup folder.
            Assert.True(Directory.Exists(root + "G1/B1/Quotes") && Directory.Exists(root + "Backup"));
            MyContacts contacts = new MyContacts();
            contacts.Custom = root;
            contacts.TheGate = "G1";
            contacts.FileDir = "People";
            // For contacts only the gate sits between the root and FileDir here.
            Assert.Equal(root + "G1\\People\\", contacts.PathToStore);
            Assert.Equal(root + "Backup\\", contacts.PathToBackup);
            // With no root loaded, both classes fall back to their own default endings.
            Assert.EndsWith("\\Data\\Backup\\", new MyStore().PathToBackup);
            Assert.EndsWith("\\FIRST\\", new MyContacts().PathToStore);
        }

        [Fact]
        public void LoadCustomPathSetsTheRootFromTheSetupFile()
        {
            string root = Files.NewRoot();
            MyStore store = new MyStore();
            // Success returns false and sets Custom to the value after "Path=", and both classes
            // read the same setup file.
            Assert.False(store.LoadCustomPath(root, null, null, null, 1.0f));
            Assert.Equal(root + "store/", store.Custom);
            MyContacts contacts = new MyContacts();
            Assert.False(contacts.LoadCustomPath(root, null, null, null, 1.0f));
            Assert.Equal(root + "store/", contacts.Custom);
        }

        [Fact]
        public void LoadCustomPathWarnsOfABadSetupFileAndKeepsTheRoot()
        {
            string root = Files.NewRoot();
            MyStore store = new MyStore();
            // A folder with no setup file returns false and opens no dialog, which matters because
            // no Answers is active yet and an open dialog would block the test.
            Assert.False(store.LoadCustomPath(root + "store/", null, null, null, 1.0f));
            using (Answers answers = new Answers(Answers.Press("OK"), Answers.Press("OK"), Answers.Press("OK"), Answers.Press("OK")))
            {
                // A line without '=' is a read error, an empty value and a missing folder are path
                // errors, and the missing folder also clears Custom.
                File.WriteAllText(root + FileStore.CustomSetup, "Path\n");
                Assert.True(store.LoadCustomPath(root, null, null, null, 1.0f));
                File.WriteAllText(root + FileStore.CustomSetup, "Path=\n");
                Assert.True(store.LoadCustomPath(root, null, null, null, 1.0f));
                File.WriteAllText(root + FileStore.CustomSetup, "Path=" + root + "missing\n");
                Assert.True(store.LoadCustomPath(root, null, null, null, 1.0f));
                Assert.Equal("", store.Custom);
                File.WriteAllText(root + FileStore.CustomSetup, "Path\n");
                // MyContacts reports the same read error, which makes the fourth entry in Seen.
                Assert.True(new MyContacts().LoadCustomPath(root, null, null, null, 1.0f));
                // Expected builds the "caption|message" form that Seen records, with $File in the
                // message replaced by the setup file name.
                string read = Answers.Expected("CustomErrHeading", "CustomErrRead");
                string path = Answers.Expected("CustomErrHeading", "CustomErrPath");
                Assert.Equal(new[] { read, path, path, read }, answers.Seen);
            }
        }

        [Fact]
        public void MoveBringsTheOldFilesAndKeepsThoseInTheStore()
        {
            MyStore store = Files.NewStore();
            string old_root = Files.NewFolder();
            Files.Packet(old_root + "Quotes/", "A", "Customer", "old A");
            Files.Packet(old_root + "Quotes/", "B", "Customer", "old B");
            Files.Packet(store.Custom + "Quotes/", "B", "Customer", "new B");
            // A is missing from the store, so it is brought over; B already exists there, so the
            // new B is kept; afterwards the old Quotes folder is gone.
            store.Move(old_root);
            Assert.Contains("old A", File.ReadAllText(store.Custom + "Quotes/A.XML"));
            Assert.Contains("new B", File.ReadAllText(store.Custom + "Quotes/B.XML"));
            Assert.False(Directory.Exists(old_root + "Quotes"));
        }

        [Fact]
        public void SaveWritesTheLinesAndSetsTheDefault()
        {
            MyStore store = Files.NewStore();
            store.Save((Form)null, null, null, 1.0f, "Quote 1", Lines("<Data>", "</Data>"));
            // The file is written as UTF-8 with no byte order mark, and every line, including the
            // last, ends in "\n".
            byte[] expected = new UTF8Encoding(false).GetBytes("<Data>\n</Data>\n");
            Assert.Equal(expected, File.ReadAllBytes(store.Custom + "Quotes/Quote 1.XML"));
            // NewStore sets CanDef and leaves DefName empty, so the first save becomes the
            // default.
            Assert.Equal("Quote 1", store.DefName);
        }

        [Fact]
        public void SaveSetsTheDefaultOnlyWhenItCanAndThereIsNone()
        {
            MyStore store = Files.NewStore();
            store.DefName = "Other";
            // An existing default is left in place.
            store.Save((Form)null, null, null, 1.0f, "Quote 1", Lines("<Data/>"));
            Assert.Equal("Other", store.DefName);
            store.DefName = "";
            // With CanDef false, no default is set even though DefName is empty.
            store.CanDef = false;
            store.Save((Form)null, null, null, 1.0f, "Quote 1", Lines("<Data/>"));
            Assert.Equal("", store.DefName);
        }

        [Fact]
        public void LoadGivesTheLinesOfTheFile()
        {
            MyStore store = Files.NewStore();
            store.Make();
            File.WriteAllText(store.Custom + "Quotes/Quote 1.XML", "<Data>\n</Data>\n");
            // The final "\n" does not produce an empty trailing line.
            Assert.Equal(Lines("<Data>", "</Data>"), store.Load((Form)null, null, null, 1.0f, "Quote 1"));
        }

        [Fact]
        public void SaveAndLoadWarnWhenTheFileCannotBeWrittenOrRead()
        {
            MyStore store = Files.NewStore();
            using (Answers answers = new Answers(Answers.Press("OK"), Answers.Press("OK")))
            {
                // The "no" subfolder does not exist, so the write fails, and loading a file that
                // was never written returns an empty list; each failure raises one OK dialog, in
                // that order.
                store.Save((Form)null, null, null, 1.0f, "no/such", Lines("<Data/>"));
                Assert.Empty(store.Load((Form)null, null, null, 1.0f, "Quote 1"));
                Assert.Equal(new[] { Answers.Expected("StoreErrHeading", "StoreErrSave"),
                    Answers.Expected("StoreErrHeading", "StoreErrLoad") }, answers.Seen);
            }
            // A save that failed does not set the default.
            Assert.Equal("", store.DefName);
        }

        [Fact]
        public void NameTagGivesTheTypedName()
        {
            MyStore store = Files.NewStore();
            // The typed text comes back with the surrounding spaces trimmed.
            using (new Answers(d => { d.Controls.OfType<TextBox>().Single().Text = "  Quote 1 "; Answers.Click(d, "OK"); }))
            {
                Assert.Equal("Quote 1", store.NameTag((Form)null, null, null, 1.0f));
            }
        }

        [Fact]
        public void NameTagGivesNothingOnCancelOrAnEmptyBox()
        {
            MyStore store = Files.NewStore();
            // Cancel discards the typed text, and OK on a box holding only spaces also gives "".
            using (new Answers(d => { d.Controls.OfType<TextBox>().Single().Text = "Quote 1"; Answers.Click(d, "Cancel"); },
                d => { d.Controls.OfType<TextBox>().Single().Text = "  "; Answers.Click(d, "OK"); }))
            {
                Assert.Equal("", store.NameTag((Form)null, null, null, 1.0f));
                Assert.Equal("", store.NameTag((Form)null, null, null, 1.0f));
            }
        }

        [Fact]
        public void SelectGivesThePickedName()
        {
            MyStore store = Files.NewStore();
            Files.Packet(store.Custom + "Quotes/", "Quote 1", "Customer", "Acme");
            Files.Packet(store.Custom + "Quotes/", "Quote 2", "Customer", "Bolt");
            // The list is sorted by name, so item 1 is "Quote 2".
            using (new Answers(d => { Answers.List(d).Items[1].Selected = true; Answers.Click(d, "OK"); }))
            {
                Assert.Equal("Quote 2", store.Select((Form)null, null, null, 1.0f));
            }
        }

        [Fact]
        public void SelectListsReadableFilesSortedAndSetsTheDefault()
        {
            MyStore store = Files.NewStore();
            store.DefName = "b";
            Files.Packet(store.Custom + "Quotes/", "b", "Customer", "Acme");
            Files.Packet(store.Custom + "Quotes/", "A", "Customer", "Bolt");
            // c.XML is not well-formed XML, so it is left out of the list.
            File.WriteAllText(store.Custom + "Quotes/c.XML", "<Data>");
            string rows = "";
            using (new Answers(d =>
            {
                ListView list = Answers.List(d);
                foreach (ListViewItem item in list.Items)
                {
                    // Each row is recorded with * when selected and ! when bold, giving the
                    // expected string below.
                    rows += item.Text + (item.Selected ? "*" : "") + (item.Font.Bold ? "!" : "") + " ";
                }
                list.Items[0].Selected = true;
                // Default makes the selected row the new default, and that change stays even
                // though Cancel then makes Select return "".
                Answers.Click(d, "Default");
                Answers.Click(d, "Cancel");
            }))
            {
                Assert.Equal("", store.Select((Form)null, null, null, 1.0f));
            }
            // "A" sorts before "b" without regard to case, and the old default "b" starts selected
            // and in bold.
            Assert.Equal("A b*! ", rows);
            Assert.Equal("A", store.DefName);
        }

        [Fact]
        public void BackupCopiesTheStoreIntoTheBackupFolder()
        {
            MyStore store = Files.NewStore();
            store.TheGate = "G1";
            store.TheBuild = "B1";
            Files.Packet(store.Custom + "G1/B1/Quotes/", "Quote 1", "Customer", "Acme");
            using (Answers answers = new Answers(Answers.Press("Yes")))
            {
                // Backup first asks, and only a Yes copies anything.
                store.Backup((Form)null, null, null, 1.0f);
                Assert.Equal(new[] { Answers.Expected("StoreHeading", "BackupAsk") }, answers.Seen);
            }
            // The backup keeps the build and FileDir levels but drops the gate.
            Assert.Contains("Acme", File.ReadAllText(store.Custom + "Backup/B1/Quotes/Quote 1.XML"));
        }

        [Fact]
        public void RestoreOverwritesTheStoreWithTheBackup()
        {
            MyStore store = Files.NewStore();
            string f_path = Files.Packet(store.Custom + "Quotes/", "Quote 1", "Customer", "Acme");
            // The first Yes confirms the backup and the second confirms the restore.
            using (new Answers(Answers.Press("Yes"), Answers.Press("Yes")))
            {
                store.Backup((Form)null, null, null, 1.0f);
                File.WriteAllText(f_path, "changed");
                store.Restore((Form)null, null, null, 1.0f);
            }
            Assert.Contains("Acme", File.ReadAllText(f_path));
        }

        [Fact]
        public void BackupAndRestoreCopyNothingOnNoAndRestoreWarnsWithoutABackup()
        {
            MyStore store = Files.NewStore();
            Files.Packet(store.Custom + "Quotes/", "Quote 1", "Customer", "Acme");
            // The answers, in order: No skips the backup, No skips the first restore, Yes lets the
            // second restore try, and OK closes the warning that no backup exists.
            using (Answers answers = new Answers(Answers.Press("No"), Answers.Press("No"), Answers.Press("Yes"), Answers.Press("OK")))
            {
                store.Backup((Form)null, null, null, 1.0f);
                Assert.False(Directory.Exists(store.Custom + "Backup/Quotes"));
                store.Restore((Form)null, null, null, 1.0f);
                store.Restore((Form)null, null, null, 1.0f);
                // Seen[3] is the fourth dialog, the warning that follows the confirmed restore.
                Assert.Equal(Answers.Expected("StoreErrHeading", "StoreErrRestore"), answers.Seen[3]);
            }
        }
    }
}
