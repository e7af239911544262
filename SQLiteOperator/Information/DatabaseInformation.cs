/*
 * Fixes the database file name and resolves its full path once, under the application's
 * environment folder.
 */
namespace SQLiteOperator.Information
{
    using System.IO;
    using LogversationInformation.Information;

    public class DatabaseInformation
    {
        public const string DatabaseName = "Logversation.db";

        public static string DatabasePath
        {
            get;
        } = Path.Combine(ApplicationInformation.EnvironmentFolderPath, DatabaseName);
    }
}
