[assembly: Microsoft.Tools.WindowsInstallerXml.Bootstrapper.BootstrapperApplication(typeof(ManagedBootstrapper.CustomBootstrapperApplication))]

namespace ManagedBootstrapper
{
    using System;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// カスタム BootstrapperApplication。
    /// </summary>
    public class CustomBootstrapperApplication : BootstrapperApplication
    {
        /// <summary>
        /// true の場合はアンインストール、false の場合はインストールを行う。
        /// </summary>
        private bool IsUninstallation = false;

        /// <summary>
        /// Bootstrapper エンジンによって呼び出されるエントリポイント。
        /// </summary>
        protected override void Run()
        {
            // ファイル検出完了イベントに対してイベントハンドラを登録
            DetectPackageComplete += OnDetectPackageComplete;
            // プランニング完了イベントに対してイベントハンドラを登録
            PlanComplete += OnPlanComplete;
            // インストール・アンインストール完了イベントに対してイベントハンドラを登録
            ApplyComplete += OnApplyComplete;

            // 言語指定
            SetLanguage();

            // ファイル検出開始
            Engine.Detect();
        }

        /// <summary>
        /// 言語指定。
        /// </summary>
        private void SetLanguage()
        {
            // 言語が日本語である場合
            if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja")
            {
                // ja-JP.mst を適用
                Engine.StringVariables["TRANSFORMS"] = ":ja-JP.mst";
            }
            // 言語が日本語以外の場合
            else
            {
                // トランスフォームを適用しない
                Engine.StringVariables["TRANSFORMS"] = "";
            }
        }

        /// <summary>
        /// ファイル検出完了イベントのイベント ハンドラ。
        /// </summary>
        /// <param name="sender">起動元のオブジェクト</param>
        /// <param name="e">イベントのデータ</param>
        private void OnDetectPackageComplete(object sender, DetectPackageCompleteEventArgs e)
        {
            // ID が LogversationInstaller のパッケージの場合
            if (e.PackageId == "LogversationInstaller")
            {
                // 本アプリケーションの Logversation Orchestrator がインストールされていない場合
                if (e.State != PackageState.Present)
                {
                    // 本アプリケーションをインストール
                    Engine.Plan(LaunchAction.Install);
                }
                // 本アプリケーションの Logversation Orchestrator がインストールされている場合
                else if (e.State == PackageState.Present)
                {
                    // アンインストールしてよいか確認
                    if (MessageBox.Show(Properties.Resources.ConfirmUninstall, Properties.Resources.SetupTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly) == DialogResult.No)
                    {
                        // 「いいえ」を押下された場合、アプリケーションを終了
                        Engine.Quit(0);
                        // Quit only asks the engine to stop; the return keeps IsUninstallation
                        // false and skips Engine.Plan, so no uninstall is planned after the user
                        // says No. Button2 makes No the default, so pressing Enter cancels the
                        // uninstall rather than starting it.
                        return;
                    }
                    // アンインストール状態とする
                    IsUninstallation = true;
                    // 本アプリケーションをアンインストール
                    Engine.Plan(LaunchAction.Uninstall);
                }
            }
        }

        /// <summary>
        /// プランニング完了イベントのイベント ハンドラ。
        /// </summary>
        /// <param name="sender">起動元のオブジェクト</param>
        /// <param name="e">イベントのデータ</param>
        private void OnPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            // プランニングが成功した場合
            if (e.Status >= 0)
            {
                // ユーザー操作を優先しないインストールもしくはアンインストールを開始します
                Engine.Apply(IntPtr.Zero);
            }
            // プランニングが失敗した場合
            else
            {
                // アプリケーションを終了
                Engine.Quit(e.Status);
            }
        }

        /// <summary>
        /// インストール・アンインストール完了イベントのイベント ハンドラ。
        /// </summary>
        /// <param name="sender">起動元のオブジェクト</param>
        /// <param name="e">イベントのデータ</param>
        private void OnApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            // アンインストール状態である場合
            if (IsUninstallation)
            {
                // アンインストールに失敗した場合
                if (e.Status < 0)
                {
                    // A negative Status is a failure HRESULT, matching the Status >= 0 success
                    // test in OnPlanComplete. Only the uninstall path shows a message here, as an
                    // install runs the package's own UI, which TRANSFORMS localizes; either way the
                    // status becomes the exit code.
                    MessageBox.Show(Properties.Resources.OccursErrorOnUninstallation, Properties.Resources.SetupTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                }
                // アンインストールに成功した場合
                else
                {
                    // IsUninstallation is set only after the user confirms in
                    // OnDetectPackageComplete, so this message appears only for a confirmed
                    // uninstall. DefaultDesktopOnly shows the box on the default desktop even
                    // though this bootstrapper opens no window of its own;
                    // Engine.Apply(IntPtr.Zero) likewise runs without a parent window.
                    MessageBox.Show(Properties.Resources.CompleteUninstall, Properties.Resources.SetupTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                }
            }

            // アプリケーションを終了
            Engine.Quit(e.Status);
        }
    }
}
