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
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    StringBuilder createCommmonTableQueryBuilder = new StringBuilder();
                    createCommmonTableQueryBuilder.Append("CREATE TABLE common(\n");
                    createCommmonTableQueryBuilder.Append("id INTEGER NOT NULL DEFAULT 0,\n");
                    createCommmonTableQueryBuilder.Append("limited_time BLOB,\n");
                    createCommmonTableQueryBuilder.Append("last_time INTEGER NOT NULL,\n");
                    createCommmonTableQueryBuilder.Append("PRIMARY KEY(id)\n");
                    createCommmonTableQueryBuilder.Append(")");
                    command.CommandText = createCommmonTableQueryBuilder.ToString();
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
