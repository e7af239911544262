/*
 * Tracks how many seconds of use have been recorded for the current day in row 1 of the common
 * table. The row holds plain ticks plus an encrypted "ticks,seconds" string. Reading checks that
 * the encrypted ticks equal the plain ones, and on a mismatch or any failure it rewrites the row
 * with the whole allowance as used. Usage counts as zero once the stored date is before today.
 * SetLastTimeAndLimitedTime always writes both columns from one tick value, which keeps them
 * matching.
 */
namespace SQLiteOperator.Operator
{
    using System;
    using System.Linq;
    using System.Data.SQLite;
    using System.Data.Linq;
    using NLog;
    using SQLiteOperator.Tables;
    using SQLiteOperator.Cipher;

    public class UsedTimeOfLogversationOperator
    {
        private static Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Daily allowance in seconds (600 = ten minutes); also the fallback used time written and
        /// reported when the row can't be read or doesn't match.
        /// </summary>
        public const int LimitedTime = 600;
        /// <summary>
        /// Changing this password or the salt makes every stored row undecryptable, which
        /// GetUsedTime then handles as a failure and resets.
        /// </summary>
        private const string CipherPassword = "CIPHER_PASSWORD_PLACEHOLDER";
        private const string CipherSalt = "CIPHER_SALT_PLACEHOLDER";

        /// <summary>
        /// Returns true with usedTime read from the database; returns false with usedTime left at
        /// LimitedTime.
        /// </summary>
        public static bool GetUsedTime(out int usedTime)
        {
            // Preset so the mismatch return and the catch path both report the whole allowance as
            // spent.
            usedTime = LimitedTime;

            try
            {
                using (SQLiteConnection connection = DatabaseConnection.GetConnection())
                {
                    connection.Open();
                    using (DataContext context = new DataContext(connection))
                    {
                        // Single throws when row 1 is absent, as in a new database, so the catch
                        // path then creates the row.
                        CommonTable commonTable = context.GetTable<CommonTable>().Single(common => common.ID == 1);
                        // The text splits into [0] ticks and [1] seconds, e.g. "12345,120" gives
                        // 12345 and 120.
                        string[] timeInformation = DecryptLimitedTimeFromBytes(commonTable.LimitedTime).Split(',');

                        // IF timeInformation[0] IS NOT EQUAL LastTime, THIS APPLICATION CAN BE CRACKED!
                        if (long.Parse(timeInformation[0]) != commonTable.LastTime)
                        {
                            // Rewriting stamps the current time with the whole allowance, so a
                            // mismatched row counts as fully used.
                            SetLastTimeAndLimitedTime(LimitedTime);
                            return false;
                        }
                        var lastUsedTime = new DateTime(commonTable.LastTime);
                        // Only calendar dates are compared: a last use at 23:59 yesterday and a
                        // read at 00:01 today gives usedTime 0, while any later time today returns
                        // the stored seconds.
                        var lastUsedDate = new DateTime(lastUsedTime.Year, lastUsedTime.Month, lastUsedTime.Day);
                        var currentDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                        if (lastUsedDate < currentDate)
                        {
                            usedTime = 0;
                        }
                        else
                        {
                            usedTime = int.Parse(timeInformation[1]);
                        }
                    }
                }

                Logger.Info(string.Format("The used time in this application is {0} seconds.", usedTime));
            }
            catch (Exception e)
            {
                // Reached on a missing row, a failed decrypt, or unparsable numbers.
                Logger.Error(e, "LimitedTime can be illegality.");
                // The reset has its own guard, so a broken database is only logged and the method
                // still returns false.
                try
                {
                    SetLastTimeAndLimitedTime(LimitedTime);
                }
                catch (Exception e1)
                {
                    Logger.Error(e1, "Database can not be working well.");
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stamps row 1 with the current ticks and an encrypted "ticks,usedTime", inserting the row
        /// when missing. Failures after the transaction begins are rolled back and logged, not
        /// rethrown; failures while opening the connection propagate.
        /// </summary>
        public static void SetLastTimeAndLimitedTime(int usedTime, string dataSource = "")
        {
            using (SQLiteConnection connection = DatabaseConnection.GetConnection())
            {
                connection.Open();
                using (DataContext context = new DataContext(connection))
                {
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            Table<CommonTable> commonTable = context.GetTable<CommonTable>();

                            var retreiveList = commonTable.Where(common => common.ID == 1);
                            if (retreiveList.Count() > 0)
                            {
                                CommonTable commonRow = retreiveList.ToList().ElementAt(0);
                                // LastTime is assigned first and then read back into the string,
                                // so both columns hold the same ticks.
                                commonRow.LastTime = DateTime.Now.Ticks;
                                commonRow.LimitedTime = EncryptLimitedTimeToBytes(string.Format("{0},{1}", commonRow.LastTime, usedTime));
                            }
                            else
                            {
                                // One Ticks read feeds both columns, so the match check in
                                // GetUsedTime holds for the new row.
                                var currentTime = DateTime.Now.Ticks;
                                CommonTable commonRow = new CommonTable()
                                {
                                    ID = 1,
                                    LastTime = currentTime,
                                    LimitedTime = EncryptLimitedTimeToBytes(string.Format("{0},{1}", currentTime, usedTime))
                                };
                                commonTable.InsertOnSubmit(commonRow);
                            }

                            context.SubmitChanges();
                            // Commit comes only after SubmitChanges succeeds; an exception from
                            // either goes to the rollback.
                            transaction.Commit();
                        }
                        catch (Exception e)
                        {
                            transaction.Rollback();
                            Logger.Error(e, "The used time has not written to database due to an unexpected error.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Binds the fixed password and salt, so every row is encrypted with one key.
        /// </summary>
        private static byte[] EncryptLimitedTimeToBytes(string limitedTime)
        {
            byte[] result = CipherOperator.EncryptStringToBytes(limitedTime, CipherPassword, CipherSalt);
            return result;
        }

        private static string DecryptLimitedTimeFromBytes(byte[] encryotedLimitedTime)
        {
            string result = CipherOperator.DecryptStringFromBytes(encryotedLimitedTime, CipherPassword, CipherSalt);
            return result;
        }
    }
}
