/*
 * Runs foreign-key enumeration against a throwaway SQLite database reached through ODBC. Each test
 * gets a fresh temp file, the GENESIS_FORKEYS table built from a script beside the test binaries,
 * and four keys spread over the SALES and ARCHIVE owners. Rows are read by column name. A failing
 * type is checked for its event-log entry and for leaving the connection usable from another
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Data.Odbc;
using System.Threading.Tasks;
using Microsoft.VisualStudio.Data;
using xfODBCSpecialization;
using Xunit;

public class xfODBCDataObjectEnumeratorTests : IDisposable
{
	private readonly string _database = Path.GetTempFileName();
	private readonly OdbcConnection _connection;
	private readonly xfODBCDataObjectEnumerator _enumerator = new xfODBCDataObjectEnumerator();

	public xfODBCDataObjectEnumeratorTests()
	{
		// Database names the empty temp file, which SQLite takes as a new database.
		_connection = new OdbcConnection("Driver=SQLite3;Database=" + _database);
		_connection.Open();
		string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GENESIS_FORKEYS.sql"));
		new OdbcCommand(schema, _connection).ExecuteNonQuery();
		AddKey("SALES", "PRODUCT", "SALES", "ORDERS", "FK_ORD_PROD");
		AddKey("SALES", "CUSTOMER", "SALES", "ORDERS", "FK_ORD_CUST");
		AddKey("SALES", "ORDERS", "SALES", "LINES", "FK_LINE_ORD");
		AddKey("ARCHIVE", "CUSTOMER", "ARCHIVE", "ORDERS", "FK_OLD_CUST");
		_enumerator.Connection = new DataConnection(_connection);
	}

	public void Dispose()
	{
		_connection.Dispose();
		File.Delete(_database);
	}

	private void AddKey(string pkOwner, string pkTable, string fkOwner, string fkTable, string fkName)
	{
		OdbcCommand insert = new OdbcCommand("insert into GENESIS_FORKEYS values (?,?,?,?,?,?,?,?,?,?,?)", _connection);
		// Values go in by position, so their order must follow the table's columns. The key column
		// is "ID", and the foreign column is the primary table plus "_ID", e.g. PRODUCT_ID.
		foreach (object value in new object[] { "DB", pkOwner, pkTable, "ID", "DB", fkOwner, fkTable, pkTable + "_ID", 1, fkName, "PK_" + pkTable })
		{
			// ODBC binds parameters to the ? markers by position, so the names P0 to P10 only need
			// to differ.
			insert.Parameters.AddWithValue("P" + insert.Parameters.Count, value);
		}
		insert.ExecuteNonQuery();
	}

	private List<string> Keys(object[] restrictions, string sort, params string[] columns)
	{
		DataReader reader = _enumerator.EnumerateObjects("ForeignKey", null, restrictions, sort, null);
		List<string> values = new List<string>();
		while (reader.Read())
		{
			values.Add(string.Join(" ", columns.Select(column => reader.GetItem(column))));
		}
		reader.Close();
		return values;
	}

	private static object[] Restrictions(string owner, string table)
	{
		return new object[] { null, null, null, null, owner, table };
	}

	[Fact]
	public void OwnerAndTableRestrictionsReturnThatTablesKeys()
	{
		// FK_LINE_ORD references ORDERS but is left out, which shows that owner and table restrict
		// the foreign-key side.
		Assert.Equal(new[] { "FK_ORD_CUST ORDERS CUSTOMER", "FK_ORD_PROD ORDERS PRODUCT" },
			Keys(Restrictions("SALES", "ORDERS"), null, "FK_NAME", "FKTABLE_NAME", "PKTABLE_NAME"));
	}

	[Fact]
	public void RestrictionsAndSortShapeTheQuery()
	{
		// A five-item array returns all four keys, ARCHIVE's included, so the owner alone does not
		// filter here.
		Assert.Equal(new[] { "FK_OLD_CUST", "FK_ORD_CUST", "FK_LINE_ORD", "FK_ORD_PROD" }, Keys(new object[] { null, null, null, null, "SALES" }, null, "FK_NAME"));
		// An empty table string filters nothing, while the next call, with a null owner and
		// ORDERS, matches ORDERS under both owners.
		Assert.Equal(new[] { "FK_ORD_CUST", "FK_LINE_ORD", "FK_ORD_PROD" }, Keys(Restrictions("SALES", ""), null, "FK_NAME"));
		Assert.Equal(new[] { "FK_OLD_CUST", "FK_ORD_CUST", "FK_ORD_PROD" }, Keys(Restrictions(null, "ORDERS"), null, "FK_NAME"));
		// With no restrictions, "12 desc" yields the names in descending order.
		Assert.Equal(new[] { "FK_ORD_PROD", "FK_ORD_CUST", "FK_OLD_CUST", "FK_LINE_ORD" }, Keys(new object[0], "12 desc", "FK_NAME"));
	}

	[Fact]
	public void UnsupportedTypeIsLoggedThrownAndUnlocks()
	{
		string logFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		// Points Mono's event log at a fresh folder, so the single entry read below can only come
		// from this call.
		Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + logFolder);

		Assert.Throws<NotSupportedException>(() => _enumerator.EnumerateObjects("Table", null, new object[0], null, null));

		EventLogEntry entry = EventLog.GetEventLogs().SelectMany(log => log.Entries.Cast<EventLogEntry>()).Single();
		Assert.Equal("xfOdbcSpecialization", entry.Source);
		Assert.Equal(EventLogEntryType.Error, entry.EntryType);
		Assert.Contains("xfODBCDataObjectEnumerator EnumerateObjects", entry.Message);
		// Another thread must get the lock; waiting here keeps Dispose on this thread.
#pragma warning disable xUnit1031
		Assert.Equal(4, Task.Run(() => Keys(new object[0], null, "FK_NAME")).Result.Count);
#pragma warning restore xUnit1031
		Directory.Delete(logFolder, true);
	}
}
