/*
 * Builds a new, unopened SQLite connection to the shared database path; callers open and dispose
 * it themselves.
 */
namespace SQLiteOperator.Operator
{
    using System.Data.SQLite;
    using SQLiteOperator.Information;

    public class DatabaseConnection
    {
        public static SQLiteConnection GetConnection()
        {
            SQLiteConnectionStringBuilder stringBuilder = new SQLiteConnectionStringBuilder()
            {
                DataSource = DatabaseInformation.DatabasePath,
            };

            return new SQLiteConnection(stringBuilder.ToString());
        }
    }
}
