namespace Logversation.Interactivity.InteractionRequest
{
    using System.Diagnostics;
    using System.Reflection;
    using System.Windows.Media.Imaging;
    using Prism.Interactivity.InteractionRequest;

    /// <summary>
    /// Application information
    /// </summary>
    public class AboutApplicationSetting : Notification
    {
        /// <summary>
        /// Gets or sets the logo image source
        /// </summary>
        public BitmapImage Logo { get; set; }

        /// <summary>
        /// Gets or sets the application title
        /// </summary>
        public string Title { get; set; } = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).ProductName;

        /// <summary>
        /// Gets or sets the copyright holder
        /// </summary>
        public string Copyright { get; set; } = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).CompanyName;

        /// <summary>
        /// Gets or sets the copyright year
        /// </summary>
        public string CopyrightYear { get; set; }

        /// <summary>
        /// Gets or sets the version number
        /// </summary>
        public string Version { get; set; } = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).FileVersion;
    }
}
