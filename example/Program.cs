/*
 * Drives the ODBC specialization the way the data designer would. It wraps an OdbcConnection built
 * from the first argument, sites a data-source information object on it and prints fifteen
 * properties as name=value. It then enumerates objects of the type named by the second argument
 * and prints each row's items separated by spaces.
 */
using System;
using System.Data.Odbc;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.OLE.Interop;
using xfODBCSpecialization;

/// <summary>
/// Does the IDE data designer's part: example.exe CONNECTIONSTRING TYPENAME [OWNER [TABLE [SORT]]]
/// </summary>
class Program
{
	static void Main(string[] args)
	{
		DataConnection connection = new DataConnection(new OdbcConnection(args[0]));

		xfODBCDataSourceInformation information = new xfODBCDataSourceInformation();
		((IObjectWithSite)information).SetSite(connection);
		foreach (string name in new[] { "ReservedWords", "DefaultSchema", "SupportsNestedTransactions", "SupportsAnsi92Sql",
			"ColumnMaxLength", "TableMaxLength", "SchemaSupported", "SchemaMaxLength", "SchemaSupportedInDml", "ColumnAliasSupported",
			"ColumnAliasMaxLength", "ViewSupported", "ViewMaxLength", "TableAliasSupported", "TableAliasMaxLength" })
		{
			Console.WriteLine(name + "=" + information.GetValue(name));
		}

		xfODBCDataObjectEnumerator enumerator = new xfODBCDataObjectEnumerator();
		enumerator.Connection = connection;
		// Owner and table go at indexes 4 and 5, and an absent argument leaves null there. For
		// example, "CS ForeignKey SALES" gives owner SALES and no table.
		object[] restrictions = { null, null, null, null, args.Length > 2 ? args[2] : null, args.Length > 3 ? args[3] : null };
		DataReader reader = enumerator.EnumerateObjects(args[1], null, restrictions, args.Length > 4 ? args[4] : null, null);
		while (reader.Read())
		{
			object[] items = new object[reader.ItemCount];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = reader.GetItem(i);
			}
			Console.WriteLine(string.Join(" ", items));
		}
		reader.Close();
	}
}
