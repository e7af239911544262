// Stands in for WiX Burn's engine: it keeps string variables, detects, plans and applies the one
// package LogversationInstaller on a state file that holds the package's state, and prints each
// call it gets. Like Burn, it answers on its own thread, the one that calls Run.
namespace Burn
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    public class StandInEngine : MarshalByRefObject, IBootstrapperEngine
    {
        public const string PackageId = "LogversationInstaller";
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        private readonly string StateFilePath;
        private readonly BlockingCollection<Action> Calls = new BlockingCollection<Action>();
        private readonly Dictionary<string, string> StringVariables = new Dictionary<string, string>();
        private LaunchAction PlannedAction = LaunchAction.Unknown;
        private int ExitCode;

        public IBootstrapperApplication Application { get; set; }

        public StandInEngine(string stateFilePath)
        {
            StateFilePath = stateFilePath;
        }

        /// <summary>
        /// Answers the queued calls until Quit and returns the exit code given to Quit.
        /// </summary>
        public int Run()
        {
            foreach (Action call in Calls.GetConsumingEnumerable())
            {
                call();
            }
            return ExitCode;
        }

        public override object InitializeLifetimeService()
        {
            // The application holds this engine across AppDomains for as long as it runs.
            return null;
        }

        private static void Print(string message)
        {
            Console.WriteLine("Burn: " + message);
        }

        public void Detect(IntPtr hwndParent)
        {
            Print("Detect");
            Calls.Add(() =>
            {
                PackageState state;
                if (!File.Exists(StateFilePath) || !Enum.TryParse(File.ReadAllText(StateFilePath).Trim(), out state))
                {
                    state = PackageState.Absent;
                }
                // The bundle counts as installed exactly when its one package is Present, whereas
                // real Burn reports the bundle's own registration here.
                Application.OnDetectBegin(state == PackageState.Present, 1);
                Application.OnDetectPackageBegin(PackageId);
                Print(string.Format("Detected {0}: {1}", PackageId, state));
                Application.OnDetectPackageComplete(PackageId, 0, state);
                Application.OnDetectComplete(0);
            });
        }

        public void Plan(LaunchAction action)
        {
            Print("Plan " + action);
            Calls.Add(() =>
            {
                // Real Burn also plans actions such as Repair, Modify and Layout, which this stub
                // refuses with E_NOTIMPL.
                int status = action == LaunchAction.Install || action == LaunchAction.Uninstall ? 0 : E_NOTIMPL;
                PlannedAction = status >= 0 ? action : LaunchAction.Unknown;
                Application.OnPlanBegin(1);
                Print(string.Format("Planned {0}: status {1}", action, status));
                Application.OnPlanComplete(status);
            });
        }

        public void Apply(IntPtr hwndParent)
        {
            Print("Apply");
            Calls.Add(() =>
            {
                Application.OnApplyBegin();
                int status = 0;
                try
                {
                    // Apply only rewrites the state file; real Burn runs the packages and sends
                    // execute and progress callbacks between these two, which this stub never
                    // sends.
                    File.WriteAllText(StateFilePath, (PlannedAction == LaunchAction.Install ? PackageState.Present : PackageState.Absent).ToString());
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    status = e.HResult;
                }
                Print(string.Format("Applied {0}: status {1}", PlannedAction, status));
                Application.OnApplyComplete(status, ApplyRestart.None);
            });
        }

        public void Quit(int dwExitCode)
        {
            Print("Quit " + dwExitCode);
            ExitCode = dwExitCode;
            Calls.CompleteAdding();
        }

        public void SetVariableString(string wzVariable, IntPtr wzValue)
        {
            StringVariables[wzVariable] = Marshal.PtrToStringUni(wzValue);
            Print(string.Format("SetVariableString {0} = \"{1}\"", wzVariable, StringVariables[wzVariable]));
        }

        public void Log(LogLevel level, string wzMessage)
        {
            // Real Burn writes this to its log file, while this stub prints it to the console.
            Print(string.Format("Log {0}: {1}", level, wzMessage));
        }

        // The application calls none of the members below.
        public void CloseSplashScreen() { throw new NotImplementedException(); }
        public int Elevate(IntPtr hwndParent) { throw new NotImplementedException(); }
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotImplementedException(); }
        public void EvaluateCondition(string wzCondition, out bool pf) { throw new NotImplementedException(); }
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotImplementedException(); }
        public void GetPackageCount(out int pcPackages) { throw new NotImplementedException(); }
        public int GetVariableNumeric(string wzVariable, out long pllValue) { throw new NotImplementedException(); }
        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue) { throw new NotImplementedException(); }
        public int GetVariableVersion(string wzVariable, out long pqwValue) { throw new NotImplementedException(); }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { throw new NotImplementedException(); }
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { throw new NotImplementedException(); }
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) { throw new NotImplementedException(); }
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { throw new NotImplementedException(); }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { throw new NotImplementedException(); }
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { throw new NotImplementedException(); }
        public void SetVariableNumeric(string wzVariable, long llValue) { throw new NotImplementedException(); }
        public void SetVariableVersion(string wzVariable, long qwValue) { throw new NotImplementedException(); }
    }
}
