/*
 * Lists foreign keys from GENESIS_FORKEYS over the provider's ODBC connection. EnumerateObjects
 * locks the connection, opens it if it is closed, builds a parameterised select filtered by
 * restrictions 4 and 5, and wraps the ODBC reader in an AdoDotNetDataReader. Failures are logged
 * and rethrown, and the lock is released on every path.
 */
using System;
using System.Data.Odbc;
using System.Text;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;

namespace xfODBCSpecialization
{
	public class xfODBCDataObjectEnumerator : DataObjectEnumerator
	{
		public xfODBCDataObjectEnumerator() 
		: base()
		{
		}

		public override DataReader EnumerateObjects(string typeName, object[] items, object[] restrictions, string sort, object[] parameters)
		{
			DataReader dataReader = null;
			// The lock taken here is released in the finally block below, whether the query
			// succeeds or throws.
			OdbcConnection conn = Connection.GetLockedProviderObject(30) as OdbcConnection;
			try
			{
				if (Connection.State != DataConnectionState.Open)
				{
					Connection.Open();
				}
				switch (typeName)
				{
					case "ForeignKey": 
						string schemaName = null;
						string tableName = null;
						// These are ordinals into the select list: 1, 2 and 3 are the primary-key
						// qualifier, owner and table, 12 is FK_NAME and 9 is KEY_SEQ.
						string sortOrder = " 1,2,3,12,9";

						StringBuilder commandString = new StringBuilder();
						commandString.Append("select F_P_DATABASE PKTABLE_QUALIFIER,F_P_OWNER PKTABLE_OWNER,F_P_TABLE");
 						commandString.Append(" PKTABLE_NAME,F_P_COLUMN PKCOLUMN_NAME,F_F_DATABASE FKTABLE_QUALIFIER,");
 						commandString.Append(" F_F_OWNER FKTABLE_OWNER,F_F_TABLE FKTABLE_NAME,F_F_COLUMN FKCOLUMN_NAME,F_SEQ KEY_SEQ,");
 						commandString.Append(" NULL UPDATE_RULE,NULL DELETE_RULE,F_F_NAME FK_NAME,F_P_NAME PK_NAME ");
 						commandString.Append(" from GENESIS_FORKEYS ");
						// With fewer than six restrictions no where clause is added, so every row
						// of GENESIS_FORKEYS is returned.
						if (restrictions.Length >= 6)
						{
							Boolean added = false; //used to see if where statement is added or not

							//restrictions[4] is the schema of the foreign key table
							if (restrictions[4] is string && ((string)restrictions[4]).Length > 0)
							{
								commandString.Append("Where F_F_OWNER=? ");
								schemaName = (string)restrictions[4];
								added = true;
							}
							//restrictions[5] is the table name of the foreign key table
							if (restrictions[5] is string && ((string)restrictions[5]).Length > 0)
							{
								if (added)
								{
									commandString.Append("and F_F_TABLE=? ");
								}
								else
								{
									commandString.Append("where F_F_TABLE=? ");
								}
								tableName = (string)restrictions[5];
							}
						}
						// A non-empty caller sort replaces the default ordinals and is appended as
						// given.
						if (sort != null && sort.Length > 0)
						{
							sortOrder = sort;
						}
						commandString.Append(" order by ");
						commandString.Append(sortOrder);
						OdbcCommand fkCommand = new OdbcCommand(commandString.ToString());
						// ODBC binds ? markers by position, not by name, so the owner must be
						// added before the table to match their order in the text.
						if (schemaName != null)
						{
							fkCommand.Parameters.AddWithValue("F_F_OWNER", schemaName);
						}
						if (tableName != null)
						{
							fkCommand.Parameters.AddWithValue("F_F_TABLE", tableName);
						}
						fkCommand.Connection = conn;
						OdbcDataReader fkReader = fkCommand.ExecuteReader();
						dataReader = new AdoDotNetDataReader(fkReader);
                        break;
					// Only "ForeignKey" is handled; any other type name goes to the catch block,
					// is logged and rethrown.
					default:
						throw new NotSupportedException();
				}
			}
            catch (Exception ex)
            {
                xfUtilities.writeToEventLog(ex, "xfODBCDataObjectEnumerator EnumerateObjects");
                throw;
            }
			finally
			{
				base.Connection.UnlockProviderObject();
			}
             
			return dataReader;
		}
	}
}
