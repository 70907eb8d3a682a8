using System;
using System.Data;
using System.Collections.Generic;
using Mono.Data.Sqlite;

// Opens the SQLite file that Character_Behaviour reads and writes, runs its queries and closes all that they opened.
public class dbAccess
{
	private IDbConnection connection;
	private List<IDisposable> opened = new List<IDisposable>();

	public void OpenDB(string path)
	{
		connection = new SqliteConnection("Data Source=" + path);
		connection.Open();
	}

	// With read, the reader to read the results from; else the statement is run and nothing is handed back.
	public IDataReader BasicQuery(string query, bool read)
	{
		IDbCommand command = connection.CreateCommand();
		command.CommandText = query;
		// Kept until CloseDB disposes it, so callers dispose no command or reader.
		opened.Add(command);
		if(!read)
		{
			command.ExecuteNonQuery();
			return null;
		}
		IDataReader reader = command.ExecuteReader();
		opened.Add(reader);
		return reader;
	}

	public void CloseDB()
	{
		// Newest first, so each reader goes before its command, all before the connection.
		opened.Reverse();
		foreach(IDisposable each in opened)
		{
			each.Dispose();
		}
		opened.Clear();
		connection.Close();
	}
}
