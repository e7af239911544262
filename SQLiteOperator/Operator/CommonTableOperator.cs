/*
 * Builds the DDL for the common table and runs it once on a fresh connection from
 * DatabaseConnection, which is opened here and disposed when its using block ends.
 */
namespace SQLiteOperator.Operator
{
    using System.Text;
    using System.Data.SQLite;

    public class CommonTableOperator
    {
        /// <summary>
        /// Creates the single-row table. Fails if the table already exists, and the id default of 0
        /// differs from the row 1 the code reads.
        /// </summary>
        public static void CreateCommonTable()
        {
            using (SQLiteConnection connection = DatabaseConnection.GetConnection())
            {
                // The connection comes back unopened, so it must be opened before the command can
                // execute.
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    StringBuilder createCommonTableQueryBuilder = new StringBuilder();
                    createCommonTableQueryBuilder.Append("CREATE TABLE common(\n");
                    createCommonTableQueryBuilder.Append("id INTEGER NOT NULL DEFAULT 0,\n");
                    createCommonTableQueryBuilder.Append("limited_time BLOB,\n");
                    // NOT NULL with no default means every insert must supply last_time.
                    createCommonTableQueryBuilder.Append("last_time INTEGER NOT NULL,\n");
                    // A single INTEGER column as primary key makes id an alias for the SQLite
                    // rowid.
                    createCommonTableQueryBuilder.Append("PRIMARY KEY(id)\n");
                    createCommonTableQueryBuilder.Append(")");
                    command.CommandText = createCommonTableQueryBuilder.ToString();
                    // The statement returns no rows, so its affected-row count is ignored.
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
