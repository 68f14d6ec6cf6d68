/*
 * Describes the data source to the designer through a property set registered once in the
 * constructor: the reserved-word list, "PUBLIC" as default schema, support flags, and a
 * 30-character limit on column, table, schema, alias and view names. GetValue reads these
 * properties through the base indexer. As an IObjectWithSite it keeps a site only when that site
 * is a DataConnection, and GetSite always fails.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.OLE.Interop;

namespace xfODBCSpecialization
{
    public class xfODBCDataSourceInformation : DataSourceInformation, IObjectWithSite
    {
        /// <summary>
        /// unchecked is needed because 0x80004001 exceeds int.MaxValue; the cast keeps the same bit
        /// pattern as a negative int.
        /// </summary>
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        private DataConnection _connection;

        public xfODBCDataSourceInformation()
        {
            try
            {
                base.AddProperty("ReservedWords", "ADD, ALL, ALTER, AND, ANY, AS, BETWEEN, BY, CAST, CASE, CHAR, CHARACTER, CHECK, COLUMN, COMMIT, CONCAT, CONNECT, CREATE, DATE, DATETIME, DBA, DEC, DECIMAL, DELETE, DESC, DISTINCT, DOUBLE, DROP, ELSE, END, ESCAPE, EXISTS, FLOAT, FOR, FROM, FULL, GRANT, GROUP, HAVING, IDENTIFIED, IN, INDEX, INNER, INSERT, INT, INTEGER, INTO, IS, JOIN, KEY, LIKE, NCHAR, NOT, NULL, NUMBER, NUMERIC, NVARCHAR, OF, OFF, ON, OPTION, OR, ORDER, OUTER, PASSWORD, POSITION, PRECISION, PRIMARY, PRIVILEGES, PROCEDURE, REAL, RENAME, RESOURCE, REVOKE, ROLLBACK, SELECT, SET, SKIP, SMALLINT, SOME, SYNONYM, TABLE, THEN, TIME, TIMESTAMP, TO, TOP, UNION, UNIQUE, UPDATE, VALUES, VARCHAR, VARYING, VIEW, WHEN, WHERE, WITH, WORK");
                base.AddProperty("DefaultSchema", "PUBLIC");
                base.AddProperty("SupportsNestedTransactions", true);
                base.AddProperty("SupportsAnsi92Sql", true);
                base.AddProperty("ColumnMaxLength", 30);
                base.AddProperty("TableMaxLength", 30);

                base.AddProperty("SchemaSupported", true);
                base.AddProperty("SchemaMaxLength", 30);
                base.AddProperty("SchemaSupportedInDml", true);

                base.AddProperty("ColumnAliasSupported", true);
                base.AddProperty("ColumnAliasMaxLength", 30);
                base.AddProperty("ViewSupported", true);
                base.AddProperty("ViewMaxLength", 30);
                base.AddProperty("TableAliasSupported", true);
                base.AddProperty("TableAliasMaxLength", 30);

            }
            catch (Exception ex)
            {
                // If adding any property throws, the error is logged and rethrown, so construction
                // fails rather than leaving a partly filled property set.
                xfUtilities.writeToEventLog(ex, "xfODBCDataSourceInformation");
                throw;
            }
        }

        public object GetValue(string propName)
        {
            return this[propName];
        }

        protected override object RetrieveValue(string propertyName)
        {
            return base.RetrieveValue(propertyName);
        }

        #region IObjectWithSite Members

        void IObjectWithSite.SetSite(object site)
        {
            // A site of any other type is ignored, and any earlier connection stays stored.
            if (site is DataConnection)
            {
                _connection = (DataConnection)site;
            }
        }

        void IObjectWithSite.GetSite(ref Guid riid, out IntPtr ppobj)
        {
            // ppobj must be assigned because the compiler cannot see that the next call always
            // throws; callers get a null pointer with the error.
            ppobj = IntPtr.Zero;
            // E_NOTIMPL maps to a NotImplementedException, so every GetSite call throws.
            Marshal.ThrowExceptionForHR(E_NOTIMPL);
        }

        #endregion
    }
}
