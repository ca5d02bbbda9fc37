using System;
using System.Collections;
using System.Configuration.Install;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Xunit;

namespace ElteLix.Library.Tests
{
    /// <summary>
    /// 003 Library and System: CRC32, XML signing and validation, file operations, sorted lists and table helpers.
    /// </summary>
    public class LibraryOperationsTests
    {
        [Fact]
        public void Crc32_OfTheCheckString()
        {
            Assert.Equal(0xCBF43926u, Crc32.Compute(Encoding.ASCII.GetBytes("123456789")));
        }

        [Fact]
        public void Crc32_InstanceHashesTheCheckStringTheSameEachTime()
        {
            var crc = new Crc32();
            var check = Encoding.ASCII.GetBytes("123456789");

            Assert.Equal(new byte[] { 0xCB, 0xF4, 0x39, 0x26 }, crc.ComputeHash(check));
            Assert.Equal(new byte[] { 0xCB, 0xF4, 0x39, 0x26 }, crc.ComputeHash(check));
        }

        private sealed class ToolOptions
        {
            [CommandLineParameter("file", "the file to read")]
            public string File { get; set; }

            [CommandLineSwitch("verbose", "talk more")]
            public bool Verbose { get; set; }
        }

        [Fact]
        public void CommandArgs_ReadsAPositionalParameterAndADoubleDashSwitch()
        {
            var options = new ToolOptions();

            CommandArgs.Parse(new[] { "input.txt", "--verbose" }, options);

            Assert.Equal("input.txt", options.File);
            Assert.True(options.Verbose);
        }

        [Fact]
        public void WildcardFilter_FindsTheRowsThatStartWithThePrefix()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            foreach (var name in new[] { "abc", "abcd", "xabc" })
                table.Rows.Add(name);

            var rows = table.Select(DataSetOperations.PrepareWildcardForDataTableSelect("abc*", "Name"));

            Assert.Equal(2, rows.Length);
        }

        [Fact]
        public void WildcardFilter_FindsANameWithAnApostrophe()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            foreach (var name in new[] { "O'Brien", "O'Neil", "Obrien" })
                table.Rows.Add(name);

            var rows = table.Select(DataSetOperations.PrepareWildcardForDataTableSelect("O'B*", "Name"));

            Assert.Equal("O'Brien", Assert.Single(rows)["Name"]);
        }

        [Fact]
        public void SignedXml_VerifiesWithItsKey_AndFailsOnceChanged()
        {
            using (var key = new RSACryptoServiceProvider(1024))
            {
                var signed = XmlOperations.SignXmlString("<settings><port>2350</port></settings>", key);

                Assert.True(XmlOperations.VerifySignedXmlString(signed.OuterXml, key));
                Assert.False(XmlOperations.VerifySignedXmlString(signed.OuterXml.Replace("2350", "2351"), key));
            }
        }

        [Fact]
        public void XmlValidation_ReturnsTheDocumentOnlyWhenItMatchesTheSchema()
        {
            const string schema = "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"port\" type=\"xs:int\"/></xs:schema>";

            Assert.NotNull(XmlOperations.ValidateXmlStringAgainstSchemaContents("<port>2350</port>", schema));
            Assert.Null(XmlOperations.ValidateXmlStringAgainstSchemaContents("<port>abc</port>", schema));
        }

        [Fact]
        public void CompareXml_IgnoresWhitespaceButNotValues()
        {
            Assert.True(XmlOperations.CompareXml("<a x=\"1\"><b>t</b></a>", "<a x=\"1\">\n  <b>t</b>\n</a>"));
            Assert.False(XmlOperations.CompareXml("<a x=\"1\"><b>t</b></a>", "<a x=\"2\"><b>t</b></a>"));
        }

        [Fact]
        public void FileOperations_FindCompareAndDeleteATree()
        {
            var root = Path.Combine(Path.GetTempPath(), "ElteLixTest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            File.WriteAllText(Path.Combine(root, "a.txt"), "same");
            File.WriteAllText(Path.Combine(root, "sub", "b.txt"), "same");
            File.WriteAllText(Path.Combine(root, "sub", "c.log"), "other");

            Assert.Equal(2, FileOperations.RecursiveGetFiles(root, "*.txt").Count);
            Assert.True(FileOperations.CompareFiles(Path.Combine(root, "a.txt"), Path.Combine(root, "a.txt")));
            Assert.True(FileOperations.CompareFiles(Path.Combine(root, "x.txt"), Path.Combine(root, "y.txt")));
            Assert.False(FileOperations.CompareFiles(Path.Combine(root, "a.txt"), Path.Combine(root, "x.txt")));

            FileOperations.RecursiveDeleteDirectory(root);
            Assert.False(Directory.Exists(root));
        }

        [Fact]
        public void FileOperations_CopiesOfAFileInTwoFoldersMatch()
        {
            var root = Path.Combine(Path.GetTempPath(), "ElteLixTest" + Guid.NewGuid().ToString("N"));
            var a = Path.Combine(root, "x", "f.txt");
            var b = Path.Combine(root, "y", "f.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(a));
            Directory.CreateDirectory(Path.GetDirectoryName(b));
            File.WriteAllText(a, "same");
            File.WriteAllText(b, "same");
            var time = new DateTime(2020, 1, 2, 3, 4, 5);
            foreach (var file in new[] { a, b })
            {
                File.SetCreationTime(file, time);
                File.SetLastWriteTime(file, time);
                File.SetLastAccessTime(file, time);
            }

            Assert.True(FileOperations.CompareFiles(a, b));
            FileOperations.RecursiveDeleteDirectory(root);
        }

        [Fact]
        public void FileLock_InAMissingFolderFailsInsteadOfWaitingForever()
        {
            var path = Path.Combine(Path.GetTempPath(), "ElteLixTest" + Guid.NewGuid().ToString("N"), "lock");
            var lockTask = System.Threading.Tasks.Task.Run(() => new FileLock(path).Lock(0));

            Assert.True(lockTask.Wait(10000));
            Assert.False(lockTask.Result);
        }

        [Flags]
        private enum ByteFlags : byte { A = 1, B = 2, C = 4 }

        [Fact]
        public void CountSet_CountsTheFlagsOfAByteEnum()
        {
            Assert.Equal(2, (ByteFlags.A | ByteFlags.C).CountSet());
        }

        [Fact]
        public void InsertionSortList_KeepsItemsOrdered()
        {
            var list = new InsertionSortList<int>();
            foreach (var value in new[] { 50, 10, 80, 30, 60, 20, 70, 40, 55, 10 })
                list.Add(value);

            Assert.Equal(new[] { 10, 10, 20, 30, 40, 50, 55, 60, 70, 80 }, list);
        }

        [Fact]
        public void DataTableHelpers_JoinMatchesRowsOnTheKey()
        {
            var users = new DataTable("users");
            users.Columns.Add("id", typeof(int));
            users.Columns.Add("name", typeof(string));
            users.Rows.Add(1, "alice");
            users.Rows.Add(2, "bob");
            var balances = new DataTable("balances");
            balances.Columns.Add("id", typeof(int));
            balances.Columns.Add("balance", typeof(decimal));
            balances.Rows.Add(2, 12.5m);

            var joined = DataTableHelpers.Join(users, balances, "id", "id");

            Assert.Equal(1, joined.Rows.Count);
            Assert.Equal("bob", joined.Rows[0]["name"]);
            Assert.Equal(12.5m, joined.Rows[0]["balance"]);
        }

        private sealed class UpgradeInstaller : BaseInstaller
        {
            public bool SawMajorUpgrade;
            public Version SawPreviousVersion;

            protected override void OnInstall(IDictionary savedState)
            {
                SawMajorUpgrade = IsMajorUpgrade;
                SawPreviousVersion = PreviousVersion;
            }
        }

        [Fact]
        public void BaseInstaller_ReadsTheUpgradeParametersAndLogsToTheInstallLog()
        {
            // Mono's InstallContext keeps a leading '/' in the name and lowercases the arguments: plain lowercase values work on both.
            var log = Path.GetTempFileName();
            var installer = new UpgradeInstaller
            {
                Context = new InstallContext(null, new[] { "IsMajorUpgrade=true", "IsMinorUpgradeOrPatch=false", "PreviousVersion=1.2.0",
                    "ProductName=console", "ProductVersion=2.0.0", "ProductCode={0}", "logfile=" + log })
            };

            installer.Install(new Hashtable());

            Assert.True(installer.SawMajorUpgrade);
            Assert.Equal(new Version(1, 2, 0), installer.SawPreviousVersion);
            var lines = File.ReadAllText(log);
            Assert.Contains("Install: Start", lines);
            Assert.Contains("DisplayName=console", lines);
            Assert.Contains("Install: End", lines);
            File.Delete(log);
        }
    }
}
