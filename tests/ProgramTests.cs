using System;
using System.IO;
using Xunit;

namespace com.his.mediaFileOrganizer.Tests
{
    public class ProgramTests : IDisposable
    {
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

        private string Write(string name, byte[] content)
        {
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
    }
}
