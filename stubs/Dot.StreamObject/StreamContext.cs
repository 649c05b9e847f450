// Stand-in for the data library Dot.StreamObject, which cannot be had: a small working replacement over SQLite.
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
    public class StreamContext
    {
        private SqliteConnection _Connection = null;
        //names the database App_Data\<DbName>.db in the application's folder
        public string DbName { get; set; }

        internal SqliteConnection Connection
        {
            get
            {
                if (_Connection == null)
                {
                    _Connection = new SqliteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", DbName + ".db") + ";FailIfMissing=True");
                    _Connection.Open();
                }
                return _Connection;
            }
        }

        public void Close()
        {
            if (_Connection != null)
            {
                _Connection.Close();
                _Connection = null;
            }
        }
    }
}
