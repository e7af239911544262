namespace Logversation.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using Xunit;

    /// <summary>
    /// Runs the bootstrapper application through the Burn stand-in, which creates it with the real
    /// BootstrapperApplicationFactory. Only the paths that show no message box are run here.
    /// </summary>
    public class BootstrapperTests
    {
        private static int RunBurn(string stateFilePath, string language, out string output)
        {
            var startInfo = new ProcessStartInfo("mono", string.Format("\"{0}\" \"{1}\"", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Burn.exe"), stateFilePath))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            startInfo.EnvironmentVariables.Remove("LC_ALL");
            startInfo.EnvironmentVariables["LANG"] = language;
            using (Process burn = Process.Start(startInfo))
            {
                // Read while waiting, so a full pipe can't hold Burn up. A bootstrapper that never
                // calls Quit leaves Burn waiting, so it is stopped here.
                var reading = burn.StandardOutput.ReadToEndAsync();
                bool exited = burn.WaitForExit(60000);
                if (!exited)
                {
                    burn.Kill();
                }
                output = reading.Result;
                Assert.True(exited, output);
                return burn.ExitCode;
            }
        }

        [Theory]
        [InlineData(null)]
        [InlineData("Cached")]
        public void PackageThatIsNotPresentIsInstalled(string state)
        {
            string stateFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            if (state != null)
            {
                File.WriteAllText(stateFilePath, state);
            }

            Assert.Equal(0, RunBurn(stateFilePath, "en_US.UTF-8", out var output));
            Assert.Contains("Planned Install: status 0", output);
            Assert.Contains("SetVariableString TRANSFORMS = \"\"", output);
            Assert.Equal("Present", File.ReadAllText(stateFilePath));
        }

        [Fact]
        public void FailedInstallIsNotReportedAsSuccess()
        {
            string stateFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "state");

            Assert.NotEqual(0, RunBurn(stateFilePath, "en_US.UTF-8", out var output));
            Assert.Contains("Applied Install: status -", output);
        }

        [Fact]
        public void JapaneseUserInterfaceAppliesTheJapaneseTransform()
        {
            RunBurn(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), "ja_JP.UTF-8", out var output);

            Assert.Contains("SetVariableString TRANSFORMS = \":ja-JP.mst\"", output);
        }
    }
}
