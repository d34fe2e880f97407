using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using TalroVan;
using ValdeZo.OnlineUpdate;
using Xunit;

namespace Tests
{
    public class TalroVanTests
    {
        const string LogPath = @"\ProgramData\BRIVERIA\TorriNia\RLSSetup.log";

        [Fact]
        public void WriteLogAppendsDatedLines()
        {
            GlobalVariables.G_Variables.OSDirectory = Directory.CreateTempSubdirectory().FullName;

            Logger.WriteLog("first");
            Logger.WriteLog("second");

            string[] lines = File.ReadAllLines(GlobalVariables.G_Variables.OSDirectory + LogPath);
            Assert.Equal(2, lines.Length);
            Assert.Matches(@"^\[\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}\] first$", lines[0]);
            Assert.EndsWith("] second", lines[1]);
        }

        [Fact]
        public void WriteLogIntoMissingFolderWritesNothing()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "missing");
            GlobalVariables.G_Variables.OSDirectory = folder;

            Logger.WriteLog("lost");

            Assert.False(File.Exists(folder + LogPath));
        }

        [Fact]
        public void LaunchReturnsTheExitCode()
        {
            Assert.Equal(0, ProcessAsUser.Launch("true"));
            Assert.Equal(1, ProcessAsUser.Launch("false"));
        }

        [DllImport("libc")]
        static extern int setenv(string name, string value, int overwrite);

        [DllImport("libc")]
        static extern int unsetenv(string name);

        [Fact]
        public void LaunchFailuresReturnTheirErrorCodes()
        {
            Assert.Equal(2, ProcessAsUser.Launch("no-such-program-here"));

            setenv("CONSOLE_USER", "", 1);
            try
            {
                Assert.Equal(1008, ProcessAsUser.Launch("true"));
            }
            finally
            {
                unsetenv("CONSOLE_USER");
            }
        }

        [Fact]
        public void ProfileWritesAndReadsBack()
        {
            string ini = Path.Combine(Directory.CreateTempSubdirectory().FullName, "setup.ini");
            CommonFunctions functions = new CommonFunctions();

            functions.WriteProfile("Product", "Version", "1.0", ini);
            functions.WriteProfile("Update", "Server", "localhost", ini);
            functions.WriteProfile("Product", "Version", "2.0", ini);
            functions.WriteProfile("Product", "Name", "Tools", ini);

            Assert.Equal("2.0", functions.readvaluefromini("product", "VERSION", ini));
            Assert.Equal("localhost", functions.readvaluefromini("Update", "Server", ini));
            Assert.Equal("none", functions.readvaluefromini("Update", "Missing", ini));
            Assert.Equal("none", functions.readvaluefromini("Missing", "Server", ini));
            Assert.Equal("[Product]\nVersion=2.0\nName=Tools\n[Update]\nServer=localhost\n", File.ReadAllText(ini));

            byte[] buffer = new byte[256];
            functions.GetAllSection(buffer, buffer.Length, ini);
            Assert.Equal("Product\0Update\0\0", Encoding.UTF8.GetString(buffer, 0, 16));
        }
    }
}
