// Stand-in for the IDE's data-designer framework (Microsoft.VisualStudio.Data and
// Microsoft.VisualStudio.Data.AdoDotNet), which no registry serves: only the members that the
// provider and the example call, working over the ADO.NET provider objects they are handed.
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;

namespace Microsoft.VisualStudio.Data
{
	public enum DataConnectionState
	{
		Closed,
		Open
	}

	/// <summary>
	/// The host's connection, made over a provider connection such as an OdbcConnection.
	/// </summary>
	public class DataConnection
	{
		private readonly IDbConnection _providerObject;

		public DataConnection(IDbConnection providerObject)
		{
			_providerObject = providerObject;
		}

		public DataConnectionState State
		{
			get { return _providerObject.State == ConnectionState.Open ? DataConnectionState.Open : DataConnectionState.Closed; }
		}

		public void Open()
		{
			_providerObject.Open();
		}

		/// <summary>
		/// Locks the provider object, waiting at most timeout milliseconds, and returns it.
		/// </summary>
		public object GetLockedProviderObject(int timeout)
		{
			if (!Monitor.TryEnter(_providerObject, timeout))
			{
				throw new TimeoutException("The provider object is locked.");
			}
			return _providerObject;
		}

		public void UnlockProviderObject()
		{
			Monitor.Exit(_providerObject);
		}
	}

	public abstract class DataObjectEnumerator
	{
		public DataConnection Connection { get; set; }

		public abstract DataReader EnumerateObjects(string typeName, object[] items, object[] restrictions, string sort, object[] parameters);
	}

	public class DataSourceInformation
	{
		private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

		public object this[string propertyName]
		{
			get
			{
				object value;
				return _properties.TryGetValue(propertyName, out value) ? value : RetrieveValue(propertyName);
			}
		}

		protected void AddProperty(string propertyName, object value)
		{
			_properties[propertyName] = value;
		}

		protected virtual object RetrieveValue(string propertyName)
		{
			return null;
		}
	}

	public abstract class DataReader
	{
		public abstract int ItemCount { get; }

		public abstract bool Read();

		public abstract object GetItem(int index);

		public abstract object GetItem(string name);

		public abstract void Close();
	}
}

namespace Microsoft.VisualStudio.Data.AdoDotNet
{
	/// <summary>
	/// A DataReader that reads through the ADO.NET reader it wraps.
	/// </summary>
	public class AdoDotNetDataReader : DataReader
	{
		private readonly IDataReader _reader;

		public AdoDotNetDataReader(IDataReader reader)
		{
			_reader = reader;
		}

		public override int ItemCount
		{
			get { return _reader.FieldCount; }
		}

		public override bool Read()
		{
			return _reader.Read();
		}

		public override object GetItem(int index)
		{
			return _reader.GetValue(index);
		}

		public override object GetItem(string name)
		{
			return _reader[name];
		}

		public override void Close()
		{
			_reader.Close();
		}
	}
}
