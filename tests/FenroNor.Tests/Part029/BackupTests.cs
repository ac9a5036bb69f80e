/*
 * Exercises Backup in both of its modes: copying into a folder and writing a zip. LayOut builds a
 * temp project that includes a .bak file. It registers each top-level file, one file given as
 * in-memory bytes under a subfolder, and a whole folder, and Commit then produces output that is
 * compared entry by entry. The last test shows that a missing source file or folder surfaces as a
 * BackupException wrapping the IO exception, and that no zip is left behind.
 */
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using FenroNor.PlantSyncCommon;
using Ionic.Zip;
using Xunit;

namespace FenroNor.Tests.Part029
{
    /// <summary>The backup taken before a sync: a folder copy or a zip of the project's files, black-listed extensions left out.</summary>
    public class BackupTests
    {
        private static (string project, Backup backup) LayOut(string backupPath, bool zip)
        {
            string project = TestPaths.NewTempDir("p029_");
            File.WriteAllText(Path.Combine(project, "Project.xml"), "<Project/>");
            File.WriteAllText(Path.Combine(project, "ProcessPower.dcf"), "dcf");
            File.WriteAllText(Path.Combine(project, "Project.bak"), "old");
            Directory.CreateDirectory(Path.Combine(project, "StringTables"));
            File.WriteAllText(Path.Combine(project, "StringTables", "en.txt"), "en");
            File.WriteAllText(Path.Combine(project, "StringTables", "de.txt"), "de");

            // The StringCollection is the black list of extensions. Project.bak is registered by
            // the loop below, yet the expected outputs leave it out.
            var backup = new Backup(backupPath, zip, new StringCollection { ".bak" });
            foreach (string file in Directory.GetFiles(project))
                backup.AddFileForBackup(file);
            // Report.xml never exists on disk. The byte overload supplies its content, and
            // "ReportTemplates" becomes its subfolder in the backup, as the expected path
            // ReportTemplates/Report.xml shows.
            backup.AddFileForBackup(Path.Combine(project, "Report.xml"), "ReportTemplates", new byte[] { 1, 2, 3 });
            // The whole folder is stored under the name StringTables, which yields the two entries
            // de.txt and en.txt.
            backup.AddFolderForBackup(Path.Combine(project, "StringTables"), "StringTables");
            return (project, backup);
        }

        [Fact]
        public void AFolderBackupCopiesEveryFileButTheBlackListedOnes()
        {
            string target = Path.Combine(TestPaths.NewTempDir("p029_"), "Bk1");
            var (_, backup) = LayOut(target, false);

            backup.Commit();

            // Each path is made relative by cutting off target plus one separator, and backslashes
            // become slashes. The list is then sorted, so enumeration order and platform do not
            // affect the comparison.
            var copied = Directory.GetFiles(target, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(target.Length + 1).Replace('\\', '/')).OrderBy(f => f).ToArray();
            Assert.Equal(new[] { "ProcessPower.dcf", "Project.xml", "ReportTemplates/Report.xml", "StringTables/de.txt", "StringTables/en.txt" }, copied);
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(target, "ReportTemplates", "Report.xml")));
        }

        [Fact]
        public void AZipBackupHoldsEveryFileButTheBlackListedOnes()
        {
            // The test never creates the "sub" folder, so ZipFile.Read can only succeed if Commit
            // produces the archive there.
            string target = Path.Combine(TestPaths.NewTempDir("p029_"), "sub", "Bk1.zip");
            var (_, backup) = LayOut(target, true);

            backup.Commit();

            using (var zip = ZipFile.Read(target))
            {
                // Directory entries are skipped so that only file names are compared, against the
                // same list as the folder backup.
                var entries = zip.Entries.Where(e => !e.IsDirectory).Select(e => e.FileName).OrderBy(f => f).ToArray();
                Assert.Equal(new[] { "ProcessPower.dcf", "Project.xml", "ReportTemplates/Report.xml", "StringTables/de.txt", "StringTables/en.txt" }, entries);
            }
        }

        [Fact]
        public void AMissingSourceIsReportedAsABackupException()
        {
            string root = TestPaths.NewTempDir("p029_");
            string missing = Path.Combine(root, "gone.xml");

            var folderBackup = new Backup(Path.Combine(root, "Bk1"), false);
            folderBackup.AddFileForBackup(missing);
            var ex = Assert.Throws<BackupException>(() => folderBackup.Commit());
            Assert.IsType<FileNotFoundException>(ex.InnerException);
            // The BackupException carries the inner exception's message unchanged.
            Assert.Equal(ex.InnerException.Message, ex.Message);

            var zipBackup = new Backup(Path.Combine(root, "Bk2.zip"), true);
            zipBackup.AddFolderForBackup(Path.Combine(root, "NoSuchFolder"), "StringTables");
            Assert.IsType<DirectoryNotFoundException>(Assert.Throws<BackupException>(() => zipBackup.Commit()).InnerException);
            // A zip commit that fails on a missing folder leaves no archive file behind.
            Assert.False(File.Exists(Path.Combine(root, "Bk2.zip")));
        }
    }
}
