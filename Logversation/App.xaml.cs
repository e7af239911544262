/*
 * Sets up process-wide error logging, a single-instance rule and first-run data setup for the WPF
 * application. The constructor hooks three exception sources: UI-thread exceptions are logged,
 * shown in a message box and marked handled; unobserved task exceptions are only logged; and
 * domain-level exceptions are logged and shown. At startup, another running process with the same
 * name is brought to the front and this one requests shutdown. If the database file is missing,
 * the folder, common table and used-time record are then created. NLog records both startup and
 * exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using LogversationInformation.Information;
using SQLiteOperator.Information;
using SQLiteOperator.Operator;

namespace Logversation
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        // 指定されたウィンドウをアクティベートしない定数
        private const Int32 SW_SHOWNOACTIVATE = 4;

        // 指定されたウィンドウを表示
        [DllImport("user32")]
        private static extern Int32 ShowWindow(IntPtr hWnd, Int32 nCmdShow);

        // バックグラウンドにあるアプリケーションをアクティブにする
        [DllImport("user32")]
        private static extern IntPtr SetForegroundWindow(IntPtr hWnd);

        // アイコン化されたウィンドウを元に戻す
        [DllImport("user32")]
        private static extern bool OpenIcon(IntPtr hWnd);

        // ウィンドウがアイコン化されているかを調べる
        [DllImport("user32")]
        private static extern bool IsIconic(IntPtr hWnd);

        public App()
        {
            // Handlers are registered in the constructor so that exceptions raised during startup
            // are also logged.
            DispatcherUnhandledException += App_DispatcherUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // ハンドルされなかった例外
            e.Handled = true;
            // Because Handled was set above, the application keeps running once the message box is
            // closed.
            Logger.Error(e.Exception, "Unexpected Error");
            ShowUnexpectedErrorWindow(e.Exception.Message);
        }

        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // 監視されていないタスクの例外
            e.SetObserved();
            // Unlike the other two handlers, this one shows no message box, so these errors appear
            // only in the log.
            Logger.Error(e.Exception, "Unexpected Error");
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ハンドルされなかった例外
            var ex = e.ExceptionObject as Exception;
            // UnhandledExceptionEventArgs has no Handled flag, so logging and showing the message
            // is all this handler does.
            Logger.Error(ex, "Unexpected Error");
            
            ShowUnexpectedErrorWindow(ex.Message);
        }
        private void ShowUnexpectedErrorWindow(string errorMessage)
        {
            // The body is the localized generic text, a line break, then the exception's own
            // message; the title also comes from resources.
            MessageBox.Show(Logversation.Properties.Resources.UnexpectedErrorMessage + "\n"
            + errorMessage, Logversation.Properties.Resources.ErrorMessageTitle, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// アプリケーションの起動時に呼ばれる
        /// </summary>
        /// <param name="e">起動時イベントの引数</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            Logger.Info("Start Logversation.");
            // This runs before the database check, so a second copy hands control to the running
            // one first.
            ShutdownCurrentApplicationAndShowApplicationExistingAlready();
            // The first start sets up the store of the used time.
            if (!File.Exists(DatabaseInformation.DatabasePath))
            {
                // CreateDirectory does nothing if the folder already exists, and it runs before
                // the table operators write anything.
                Directory.CreateDirectory(ApplicationInformation.EnvironmentFolderPath);
                CommonTableOperator.CreateCommonTable();
                UsedTimeOfLogversationOperator.SetLastTimeAndLimitedTime(0);
            }
        }

        // すでにアプリケーション起動済みであった場合、
        // 現在起動しているアプリケーションを終了させ、起動済みのアプリケーションを表示する
        private void ShutdownCurrentApplicationAndShowApplicationExistingAlready()
        {
            var currentProcess = Process.GetCurrentProcess();
            // Any other process with the same name is taken to be an already running copy.
            foreach (var process in Process.GetProcessesByName(currentProcess.ProcessName))
            {
                // GetProcessesByName also returns this process, so the check skips it.
                if (currentProcess.Id != process.Id)
                {
                    // MainWindowHandle is zero when that process has no main window.
                    var windowHandle = process.MainWindowHandle;
                    SetForegroundWindow(windowHandle);
                    // OpenIcon is called only when the window is minimized.
                    if (IsIconic(windowHandle))
                    {
                        OpenIcon(windowHandle);
                    }
                    // This copy exits once the existing window has been brought forward.
                    Shutdown();
                }
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            Logger.Info("End Logversation.");
            // base.OnExit raises the Exit event.
            base.OnExit(e);
        }
    }
}
