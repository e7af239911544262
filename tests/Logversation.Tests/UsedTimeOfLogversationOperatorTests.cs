/*
 * Tests UsedTimeOfLogversationOperator against a SQLite database that is deleted before each test.
 * The helpers read and overwrite row 1 of the common table directly, bypassing the operator, to
 * build normal, tampered, stale or missing rows. Each test then checks both the value GetUsedTime
 * gives and the success flag it returns. The Database collection keeps these tests from running at
 * the same time as other tests in that collection.
 */
namespace Logversation.Tests
{
    using System;
    using System.Data.SQLite;
    using System.IO;
    using System.Reflection;
    using LogversationInformation.Information;
    using SQLiteOperator.Information;
    using SQLiteOperator.Operator;
    using Xunit;

    [Collection("Database")]
    public class UsedTimeOfLogversationOperatorTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with the folder present
        /// and no database file, and must create the table itself.
        /// </summary>
        public UsedTimeOfLogversationOperatorTests()
        {
            Directory.CreateDirectory(ApplicationInformation.EnvironmentFolderPath);
            File.Delete(DatabaseInformation.DatabasePath);
        }

        /// <summary>
        /// Writes both columns of row 1 as given, without encrypting anything, so a test can make
        /// them disagree.
        /// </summary>
        private static void UpdateRow(long lastTime, byte[] limitedTime)
        {
            using (SQLiteConnection connection = DatabaseConnection.GetConnection())
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "UPDATE common SET last_time = @lastTime, limited_time = @limitedTime WHERE id = 1";
                    command.Parameters.AddWithValue("@lastTime", lastTime);
                    command.Parameters.AddWithValue("@limitedTime", limitedTime);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns the stored limited_time blob still encrypted, so it can be written back
        /// unchanged.
        /// </summary>
        private static byte[] ReadLimitedTime()
        {
            using (SQLiteConnection connection = DatabaseConnection.GetConnection())
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT limited_time FROM common WHERE id = 1";
                    return (byte[])command.ExecuteScalar();
                }
            }
        }

        [Fact]
        public void WrittenUsedTimeIsReadBack()
        {
            CommonTableOperator.CreateCommonTable();
            // Stores 120 with the current time; reading it back on the same day gives 120 and
            // true.
            UsedTimeOfLogversationOperator.SetLastTimeAndLimitedTime(120);

            Assert.True(UsedTimeOfLogversationOperator.GetUsedTime(out var usedTime));
            Assert.Equal(120, usedTime);
        }

        [Fact]
        public void TamperedRowCountsTheFullLimitAndIsRewritten()
        {
            CommonTableOperator.CreateCommonTable();
            UsedTimeOfLogversationOperator.SetLastTimeAndLimitedTime(30);
            // last_time moves one tick past now while the blob keeps the earlier time, so the two
            // no longer match.
            UpdateRow(DateTime.Now.Ticks + 1, ReadLimitedTime());

            // The mismatch gives false and the whole LimitedTime; the second call returns true
            // with the same value, which shows the row was rewritten to the full limit.
            Assert.False(UsedTimeOfLogversationOperator.GetUsedTime(out var usedTime));
            Assert.Equal(UsedTimeOfLogversationOperator.LimitedTime, usedTime);
            Assert.True(UsedTimeOfLogversationOperator.GetUsedTime(out usedTime));
            Assert.Equal(UsedTimeOfLogversationOperator.LimitedTime, usedTime);
        }

        [Fact]
        public void RowOfAnEarlierDayReadsAsZero()
        {
            CommonTableOperator.CreateCommonTable();
            UsedTimeOfLogversationOperator.SetLastTimeAndLimitedTime(300);
            long yesterday = DateTime.Now.AddDays(-1).Ticks;
            // The encryptor is private, so reflection is used to build a blob whose text
            // "ticks,300" matches the new last_time.
            MethodInfo encrypt = typeof(UsedTimeOfLogversationOperator).GetMethod("EncryptLimitedTimeToBytes", BindingFlags.NonPublic | BindingFlags.Static);
            UpdateRow(yesterday, (byte[])encrypt.Invoke(null, new object[] { string.Format("{0},{1}", yesterday, 300) }));

            // Consistent values from an earlier day reset the used time to 0, and the call
            // succeeds.
            Assert.True(UsedTimeOfLogversationOperator.GetUsedTime(out var usedTime));
            Assert.Equal(0, usedTime);
        }

        [Fact]
        public void DatabaseWithoutTheTableCountsTheFullLimit()
        {
            // No table is created here, so the read reports false and counts the full limit.
            Assert.False(UsedTimeOfLogversationOperator.GetUsedTime(out var usedTime));
            Assert.Equal(UsedTimeOfLogversationOperator.LimitedTime, usedTime);
        }

        [Fact]
        public void CreatingTheTableTwiceThrows()
        {
            CommonTableOperator.CreateCommonTable();

            // A second create on the same database is expected to throw instead of being ignored.
            Assert.Throws<SQLiteException>(() => CommonTableOperator.CreateCommonTable());
        }
    }
}
