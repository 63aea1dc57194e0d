/*
 * Runs the organizer end to end on throwaway folders. Each test lays out files under its own
 * temporary root, writes an app config naming the source and target, runs the program's executable
 * in a fresh AppDomain, then checks where the files ended up. Photos are built in memory as
 * minimal JPEGs that carry a date taken, and the tests expect them sorted by that date. Other
 * files are expected to sort by their creation time.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace com.his.mediaFileOrganizer.Tests
{
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// Each test gets a fresh random folder, because xUnit builds a new instance for every test
        /// and calls Dispose after it. Dispose then removes the whole tree.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        [Fact]
        public void RefusesWhenSourceAndTargetAreTheSame()
        {
            string file = Write(@"media\a.txt", new byte[] { 1 });
            Run(Path.GetDirectoryName(file), Path.GetDirectoryName(file));

            Assert.True(File.Exists(file));
            Assert.Empty(Directory.GetDirectories(Path.GetDirectoryName(file)));
        }

        [Fact]
        public void MovesFilesByDateTakenElseDateCreated()
        {
            Write(@"src\a.jpg", Jpeg("2013:09:26 10:15:00"));
            DateTime created = File.GetCreationTime(Write(@"src\notes.txt", new byte[] { 1 }));
            Write(@"src\sub\b.jpg", Jpeg("2011:02:03 04:05:06"));
            Run(Path.Combine(root, "src"), Path.Combine(root, "tgt"));

            Assert.True(File.Exists(Target(new DateTime(2013, 9, 1), "a.jpg")));
            Assert.True(File.Exists(Target(created, "notes.txt")));
            Assert.True(File.Exists(Target(new DateTime(2011, 2, 1), "b.jpg")));
            // Only files are counted here, so the emptied sub folder may remain.
            Assert.Empty(Directory.GetFiles(Path.Combine(root, "src"), "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void LeavesAFileWhoseNameStandsInTheTargetAndGoesOn()
        {
            string clash = Write(@"src\a.jpg", Jpeg("2013:09:26 10:15:00"));
            Write(@"src\sub\c.jpg", Jpeg("2013:09:27 10:15:00"));
            // Target already returns a rooted path, and Path.Combine keeps a rooted second part as
            // it is, so this writes straight into the target.
            string existing = Write(Target(new DateTime(2013, 9, 1), "a.jpg"), new byte[] { 1 });
            Run(Path.Combine(root, "src"), Path.Combine(root, "tgt"));

            Assert.True(File.Exists(clash));
            // The file still holds one byte, which shows it was not overwritten.
            Assert.Single(File.ReadAllBytes(existing));
            Assert.True(File.Exists(Target(new DateTime(2013, 9, 1), "c.jpg")));
        }

        private string Target(DateTime date, string name)
        {
            // The day is dropped, and the month name follows the current culture. For example, 26
            // Sep 2013 gives tgt/2013/Sep/name under English.
            return Path.Combine(root, "tgt", date.Year.ToString(), date.ToString("MMM"), name);
        }

        private string Write(string name, byte[] content)
        {
            // Backslashes in the tests' names become the platform separator, so the same names
            // work off Windows.
            string path = Path.Combine(root, name.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, content);
            return path;
        }

        /// <summary>
        /// Runs Program.Main as the program starts, with an app config that this test writes.
        /// </summary>
        private void Run(string srcDir, string tgtDir)
        {
            string config = Path.Combine(root, "test.config");
            File.WriteAllText(config, "<configuration><appSettings><add key='srcDir' value='" + srcDir + "'/><add key='tgtDir' value='" + tgtDir + "'/></appSettings></configuration>");
            AppDomainSetup setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config };
            // In its own domain, the program reads this file as its app config. Unloading in
            // finally frees the domain even when Main throws.
            AppDomain domain = AppDomain.CreateDomain("organizer", null, setup);
            try
            {
                domain.ExecuteAssembly(Path.Combine(setup.ApplicationBase, "MediaFileOrganizer.exe"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// SOI, an APP1 Exif segment whose IFD0 points to an Exif IFD holding DateTimeOriginal, EOI.
        /// </summary>
        private static byte[] Jpeg(string dateTaken)
        {
            string hex = "FFD8FFE10048457869660000" + "49492A0008000000"
                + "010069870400010000001A00000000000000" + "010003900200140000002C00000000000000";
            // Byte i comes from the two hex digits at characters 2i and 2i+1.
            byte[] head = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
            // The date string ends with a NUL, and the end-of-image marker closes the file.
            return head.Concat(Encoding.ASCII.GetBytes(dateTaken + "\0")).Concat(new byte[] { 0xFF, 0xD9 }).ToArray();
        }
    }
}
