/*
 * Builds the per-user application-data folder path for the app and its logs subfolder, computed
 * once when static initializers run.
 */
using System;
using System.IO;

namespace LogversationInformation.Information
{
    public class ApplicationInformation
    {

        public const string AppName = "Logversation";
        public const string LogsFolderName = "Logs";

        public static string EnvironmentFolderPath { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppName);
        /// <summary>
        /// Relies on EnvironmentFolderPath already being set, which holds because static
        /// initializers run in declaration order.
        /// </summary>
        public static string LogsFolderPath { get; } = Path.Combine(EnvironmentFolderPath, LogsFolderName);
    }
}
