/*
 * Maps the "common" table: integer key, encrypted limited_time bytes and plain last_time ticks.
 */
using System.Data.Linq.Mapping;

namespace SQLiteOperator.Tables
{
    [Table(Name = "common")]
    public class CommonTable
    {
        [Column(Name = "id", IsPrimaryKey = true)]
        public long ID
        {
            get;
            set;
        }

        [Column(Name = "limited_time")]
        public byte[] LimitedTime
        {
            get;
            set;
        }

        [Column(Name = "last_time")]
        public long LastTime
        {
            get;
            set;
        }
    }
}
