// Replacement for the Finisar.SQLite ADO.NET provider, which no package registry serves. It holds
// only the members that dbase.cs calls, and hands each on to Mono's own Mono.Data.Sqlite, which
// does the real work on the system's libsqlite3.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Finisar.SQLite
{
    /// <summary>
    /// A connection from a Finisar connection string. New=False opens an existing file only and
    /// fails, creating no file, where it is absent.
    /// </summary>
    public class SQLiteConnection
    {
        internal SqliteConnection Inner;

        public SQLiteConnection(string ConnectionString)
        {
            DbConnectionStringBuilder Builder = new DbConnectionStringBuilder();
            Builder.ConnectionString = ConnectionString;
            object New;
            if (Builder.TryGetValue("New", out New))
            {
                Builder.Remove("New");
                Builder["FailIfMissing"] = !bool.Parse(New.ToString());
            }
            Inner = new SqliteConnection(Builder.ConnectionString);
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }

        public SQLiteCommand CreateCommand()
        {
            return new SQLiteCommand(Inner.CreateCommand());
        }
    }

    /// <summary>
    /// A command on its connection, with named parameters.
    /// </summary>
    public class SQLiteCommand
    {
        internal SqliteCommand Inner;
        public SQLiteParameterCollection Parameters;

        internal SQLiteCommand(SqliteCommand Command)
        {
            Inner = Command;
            Parameters = new SQLiteParameterCollection(Command.Parameters);
        }

        public string CommandText
        {
            get { return Inner.CommandText; }
            set { Inner.CommandText = value; }
        }

        public int ExecuteNonQuery()
        {
            return Inner.ExecuteNonQuery();
        }

        public SQLiteDataReader ExecuteReader()
        {
            return new SQLiteDataReader(Inner.ExecuteReader());
        }
    }

    /// <summary>
    /// The command's parameters. Add returns the parameter it was given, so its Value can be set
    /// after it is added.
    /// </summary>
    public class SQLiteParameterCollection
    {
        SqliteParameterCollection Inner;

        internal SQLiteParameterCollection(SqliteParameterCollection Parameters)
        {
            Inner = Parameters;
        }

        public SQLiteParameter Add(SQLiteParameter Parameter)
        {
            Inner.Add(Parameter.Inner);
            return Parameter;
        }
    }

    /// <summary>
    /// A named parameter of the given type.
    /// </summary>
    public class SQLiteParameter
    {
        internal SqliteParameter Inner;

        public SQLiteParameter(string Name, DbType Type)
        {
            Inner = new SqliteParameter(Name, Type);
        }

        public object Value
        {
            get { return Inner.Value; }
            set { Inner.Value = value; }
        }
    }

    /// <summary>
    /// Reads the rows of a query one at a time.
    /// </summary>
    public class SQLiteDataReader
    {
        SqliteDataReader Inner;

        internal SQLiteDataReader(SqliteDataReader Reader)
        {
            Inner = Reader;
        }

        public bool Read()
        {
            return Inner.Read();
        }

        public int GetOrdinal(string Name)
        {
            return Inner.GetOrdinal(Name);
        }

        public object GetValue(int Ordinal)
        {
            return Inner.GetValue(Ordinal);
        }

        public void Close()
        {
            Inner.Close();
        }
    }

    /// <summary>
    /// Fills a DataSet with the result of a query on the connection.
    /// </summary>
    public class SQLiteDataAdapter
    {
        SqliteDataAdapter Inner;

        public SQLiteDataAdapter(string CommandText, SQLiteConnection Connection)
        {
            Inner = new SqliteDataAdapter(CommandText, Connection.Inner);
        }

        public int Fill(DataSet Data)
        {
            return Inner.Fill(Data);
        }
    }
}
