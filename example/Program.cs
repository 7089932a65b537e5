using System;
using System.Collections; // ArrayList
using System.IO; // Path
using System.Windows.Forms; // Form

namespace Library.Example
{
    /// <summary>
    /// Saves a quote for a customer into a store, lets the user pick it again, backs the store up
    /// and restores it, then picks the same file as a contact. Arguments: the folder holding
    /// Custom.txt, a customer name and a total.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            string r_path = args[0].TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
            Form owner = null;
            MyStore store = new MyStore();
            store.FileDir = "Quotes";
            store.CanDef = true;
            store.Columns.Add("Name");
            store.Columns.Add("Customer\tPacket/Customer");
            store.Columns.Add("Total\tPacket/Total\t$2");
            if (store.LoadCustomPath(r_path, owner, null, null, 1.0f))
            {
                return;
            }

            string f_name = store.NameTag(owner, null, null, 1.0f);
            ArrayList lines = new ArrayList();
            lines.Add("<Data>");
            lines.Add("<Packet>");
            lines.Add("<Customer Data=\"" + System.Security.SecurityElement.Escape(args[1]) + "\"/>");
            lines.Add("<Total Data=\"" + System.Security.SecurityElement.Escape(args[2]) + "\"/>");
            lines.Add("</Packet>");
            lines.Add("</Data>");
            store.Save(owner, null, null, 1.0f, f_name, lines);

            string picked = store.Select(owner, null, null, 1.0f);
            foreach (string line in store.Load(owner, null, null, 1.0f, picked))
            {
                Console.WriteLine(line);
            }
            Console.WriteLine("Default: " + store.DefName);
            store.Backup(owner, null, null, 1.0f);
            store.Restore(owner, null, null, 1.0f);

            MyContacts contacts = new MyContacts();
            contacts.Custom = store.Custom;
            contacts.FileDir = store.FileDir;
            contacts.Columns = store.Columns;
            Packet contact = contacts.Select(owner, null, null, 1.0f, new StateList());
            if (contact != null)
            {
                Console.WriteLine("Contact: " + contact.GetString("Customer"));
            }
        }
    }
}
