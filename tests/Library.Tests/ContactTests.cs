/*
 * These tests check MyContacts.Select against contact files written under a fresh store root that
 * is read from a Custom.txt. Each test builds the store with NewContacts and writes its files. It
 * then answers the contact dialog, and any warning after it, through an Answers scope that acts on
 * each dialog as it opens.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Library.Tests
{
    public class ContactTests
    {
        /// <summary>
        /// A contact store as a program sets it up, its root read from a Custom.txt.
        /// </summary>
        private static MyContacts NewContacts()
        {
            MyContacts contacts = new MyContacts();
            contacts.FileDir = "People";
            contacts.Columns = Files.Columns("Name", "Last\tPacket/Last");
            // Custom is set by this call, and the tests use it as the folder that People/ is
            // appended to.
            contacts.LoadCustomPath(Files.NewRoot(), null, null, null, 1.0f);
            return contacts;
        }

        [Fact]
        public void SelectGivesThePickedContact()
        {
            MyContacts contacts = NewContacts();
            // City is not a column, so the test also shows that the returned packet holds every
            // value in the file.
            Files.Packet(contacts.Custom + "People/", "Ann", "Last", "Lee", "City", "Oslo");
            Packet picked;
            using (new Answers(d => { Answers.List(d).Items[0].Selected = true; Answers.Click(d, "OK"); }))
            {
                picked = contacts.Select((Form)null, null, null, 1.0f, new StateList());
            }
            Assert.Equal("Lee", picked.GetString("Last"));
            Assert.Equal("Oslo", picked.GetString("City"));
        }

        [Fact]
        public void SelectSortsBySortByAndCancelGivesNothing()
        {
            MyContacts contacts = NewContacts();
            // Sorting by Last ignores case, so "adams" comes first. The two "Young" rows tie, and
            // FileListItem.Compare must put Ann before Cid for the expected order.
            contacts.SortBy = "Last";
            Files.Packet(contacts.Custom + "People/", "Ann", "Last", "Young");
            Files.Packet(contacts.Custom + "People/", "Bob", "Last", "adams");
            Files.Packet(contacts.Custom + "People/", "Cid", "Last", "Young");
            string rows = "";
            using (new Answers(d =>
            {
                foreach (ListViewItem item in Answers.List(d).Items)
                {
                    rows += item.Text + " ";
                }
                Answers.List(d).Items[0].Selected = true;
                // Cancel gives null even though a row is selected.
                Answers.Click(d, "Cancel");
            }))
            {
                Assert.Null(contacts.Select((Form)null, null, null, 1.0f, new StateList()));
            }
            Assert.Equal("Bob Ann Cid ", rows);
        }

        [Fact]
        public void SelectWarnsOfAFileThatIsNotXmlAndGivesNothing()
        {
            MyContacts contacts = NewContacts();
            contacts.Columns.Clear();
            contacts.Make();
            // The file holds a Name=Value line instead of markup, so loading it as XML fails.
            File.WriteAllText(contacts.Custom + "People/Bad.XML", "Last=Lee");
            using (Answers answers = new Answers(d => { Answers.List(d).Items[0].Selected = true; Answers.Click(d, "OK"); },
                Answers.Press("OK")))
            {
                Assert.Null(contacts.Select((Form)null, null, null, 1.0f, new StateList()));
                // Seen[1] is the second dialog shown, the load warning that follows the list.
                Assert.Equal(Answers.Expected("StoreErrHeading", "StoreErrLoad"), answers.Seen[1]);
            }
        }
    }
}
