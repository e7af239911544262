// Stands in for WiX Burn, the bundle engine, which is a Windows program and can't run here. Like
// Burn's managed host, it creates the bootstrapper application in an AppDomain configured by
// BootstrapperCore.config, hands it an engine, starts it and waits for Quit.
namespace Burn
{
    using System;
    using System.IO;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    public static class Program
    {
        /// <summary>
        /// Usage: Burn.exe STATE_FILE. The state file holds the PackageState of LogversationInstaller,
        /// Absent when it is missing or holds no state. The exit code is the one passed to Quit.
        /// </summary>
        public static int Main(string[] args)
        {
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            AppDomain domain = AppDomain.CreateDomain("BootstrapperApplication", null, new AppDomainSetup()
            {
                ApplicationBase = directory,
                ConfigurationFile = Path.Combine(directory, "BootstrapperCore.config"),
            });
            var factory = (IBootstrapperApplicationFactory)domain.CreateInstanceAndUnwrap(
                typeof(BootstrapperApplicationFactory).Assembly.FullName, typeof(BootstrapperApplicationFactory).FullName);

            var engine = new StandInEngine(args[0]);
            var command = new Command();
            engine.Application = factory.Create(engine, ref command);
            engine.Application.OnStartup();
            return engine.Run();
        }
    }
}
