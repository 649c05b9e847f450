// Stand-in for the data library Dot.StreamObject, which cannot be had: a query over a StreamContext,
// whose rows are read at Open(), so that other queries may open on the same context meanwhile.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace Dot.StreamObject.Util
{
    public class QueryRows
    {
        private StreamContext _Trans;
        private SqliteCommand _Command = new SqliteCommand();
        private DataTable _Table = new DataTable();
        private int _Index = 0;

        public QueryRows(StreamContext objTrans)
        {
            _Trans = objTrans;
        }

        public string CommandText
        {
            get { return _Command.CommandText; }
            set { _Command.CommandText = value; }
        }

        public bool EOF
        {
            get { return _Index >= _Table.Rows.Count; }
        }

        public void addParameter(string strName, object objValue)
        {
            _Command.Parameters.AddWithValue(strName, objValue);
        }

        public void Open()
        {
            _Command.Connection = _Trans.Connection;
            _Table = new DataTable();
            using (IDataReader objReader = _Command.ExecuteReader())
            {
                _Table.Load(objReader);
            }
            _Index = 0;
        }

        //the column's value in the current row, "" for NULL
        public string getValue(string strColumn)
        {
            return Convert.ToString(_Table.Rows[_Index][strColumn]);
        }

        public void MoveNext()
        {
            _Index++;
        }

        public void Close()
        {
            _Table = new DataTable();
        }
    }
}
