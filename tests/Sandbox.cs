/*
 * Builds an isolated copy of the site under a new temporary folder. It copies files from the
 * repository's src folder into site/, writes a domain XML of the seeded domain accounts under
 * stubs/, and appends the seeded user accounts and their answers to the copied data file. Rows and
 * DomainAccount reload their file on every call, so tests see what the site has written. Text
 * reads the repository's resources, not the copy. Dispose deletes the whole folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Tests
{
    /// <summary>
    /// A copy of the site's web.config and data file, and a stand-in domain file, in a temporary
    /// folder laid out as in the repo (site/ beside stubs/), with the tests' own accounts.
    /// </summary>
    public class Sandbox : IDisposable
    {
        /// <summary>
        /// Found once, by FindRoot, the first time the class is used.
        /// </summary>
        public static readonly string Root = FindRoot();
        /// <summary>
        /// A new GUID per instance, so separate sandboxes never share files.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "pr-" + Guid.NewGuid().ToString("N"));
        public string Site { get { return Path.Combine(Folder, "site"); } }
        public string DataFile { get { return Path.Combine(Site, "App_Data", "PasswordReset.xml"); } }
        public string DomainFile { get { return Path.Combine(Folder, "stubs", "Domain.xml"); } }

        // Domain accounts: name, password, locked.
        static readonly string[][] DomainAccounts =
        {
            new[] { "newbie", "Password1", "false" }, new[] { "member", "Password1", "false" },
            new[] { "misfit", "Password1", "false" }, new[] { "idle", "Password1", "false" },
            new[] { "rereg", "Password1", "false" }, new[] { "updater", "Password1", "false" },
            new[] { "dupper", "Password1", "false" }, new[] { "answerer", "Password1", "false" },
            new[] { "lockedout", "Password1", "true" }, new[] { "benched", "Password1", "false" },
            new[] { "changer", "Password1", "false" }, new[] { "leaver", "Password1", "false" },
        };

        // Data file accounts: id, name, active, disabled until, questions (answers are a{questionId}).
        static readonly object[][] DataAccounts =
        {
            new object[] { 1, "member", true, null, new[] { 1, 2, 3 } },
            new object[] { 2, "misfit", true, null, new[] { 1, 2 } },
            new object[] { 3, "idle", false, null, new[] { 1, 2, 3 } },
            new object[] { 4, "rereg", true, null, new[] { 1, 2, 3 } },
            new object[] { 5, "updater", true, null, new[] { 3, 1, 2 } },
            new object[] { 6, "dupper", true, null, new[] { 1, 2, 3 } },
            new object[] { 7, "answerer", true, null, new[] { 4, 5, 6 } },
            new object[] { 8, "lockedout", true, null, new[] { 1, 2, 3 } },
            new object[] { 9, "benched", true, "2099-01-01T12:00:00Z", new[] { 1, 2, 3 } },
            new object[] { 10, "ghost", true, null, new[] { 1, 2, 3 } },
            new object[] { 11, "changer", true, null, new[] { 1, 2, 3 } },
            new object[] { 12, "leaver", true, null, new[] { 1, 2, 3 } },
        };

        public Sandbox(bool wholeSite)
        {
            string src = Path.Combine(Root, "src");
            foreach (string file in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
            {
                // The +1 drops the separator after src, so src/App_Data/x.xml becomes
                // App_Data/x.xml.
                string relative = file.Substring(src.Length + 1);
                // The whole-site copy skips anything under obj; otherwise only web.config and
                // App_Data are copied.
                if ((wholeSite && !relative.StartsWith("obj")) || relative == "web.config" || relative.StartsWith("App_Data"))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Site, relative)));
                    File.Copy(file, Path.Combine(Site, relative));
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(DomainFile));
            // Writes one Domain named EXAMPLE, with a minimum password length of 8, and one
            // Account per DomainAccounts row. ghost is absent here, so it exists only in the data
            // file, while newbie exists only in the domain.
            new XElement("Domain", new XAttribute("Name", "EXAMPLE"), new XAttribute("MinPasswordLength", 8),
                DomainAccounts.Select(a => new XElement("Account", new XAttribute("Name", a[0]), new XAttribute("Password", a[1]), new XAttribute("Locked", a[2]))))
                .Save(DomainFile);
            XDocument data = XDocument.Load(DataFile);
            foreach (object[] account in DataAccounts)
            {
                // A bool prints as True or False, so it is lowered. DisabledUntil is left out when
                // null, because XElement skips null content.
                data.Root.Add(new XElement("UserAccount", new XElement("Id", account[0]), new XElement("DomainName", "EXAMPLE"),
                    new XElement("UserName", account[1]), new XElement("EmailAddress", account[1] + "@example.com"),
                    new XElement("IsActive", account[2].ToString().ToLower()), account[3] == null ? null : new XElement("DisabledUntil", account[3])));
                // Order counts from 0 in the listed order, and each answer is "a" plus the
                // question id. For example, answerer's 4, 5, 6 give a4, a5, a6 at orders 0, 1, 2.
                int order = 0;
                foreach (int question in (int[])account[4])
                {
                    data.Root.Add(new XElement("QuestionAnswer", new XElement("UserAccountId", account[0]), new XElement("QuestionId", question),
                        new XElement("Answer", "a" + question), new XElement("Order", order++)));
                }
            }
            data.Save(DataFile);
        }

        /// <summary>
        /// A text of the site's resources, as the pages show it.
        /// </summary>
        public static string Text(string resource, string key)
        {
            // Single throws when the key is missing or repeated, which fails the calling test.
            return XDocument.Load(Path.Combine(Root, "src", "Resources", resource + ".resx")).Root.Elements("data")
                .Single(d => (string)d.Attribute("name") == key).Element("value").Value;
        }

        public string DomainAccount(string name, string attribute)
        {
            // Reloads the domain file on each call, so changes the site made are seen.
            return XDocument.Load(DomainFile).Root.Elements().Single(a => (string)a.Attribute("Name") == name).Attribute(attribute).Value;
        }

        public XElement[] Rows(string table)
        {
            return XDocument.Load(DataFile).Root.Elements(table).ToArray();
        }

        public void Dispose()
        {
            // Deletes the whole folder recursively, including the copied site and the domain file.
            Directory.Delete(Folder, true);
        }

        static string FindRoot()
        {
            // Walks up from the test binaries until a folder holds a file named start. If no
            // ancestor has one, GetDirectoryName eventually gives null and Path.Combine throws.
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "start")))
            {
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            return folder;
        }
    }
}
