/*
 * Sites a data-source information object on an unopened connection with no connection string. It
 * checks fixed values for DefaultSchema and TableMaxLength, null for an unknown name, and
 * NotImplementedException from GetSite.
 */
using System;
using System.Data.Odbc;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.OLE.Interop;
using xfODBCSpecialization;
using Xunit;

public class xfODBCDataSourceInformationTests
{
	[Fact]
	public void SitedInformationAnswersItsPropertiesAndNoSite()
	{
		xfODBCDataSourceInformation information = new xfODBCDataSourceInformation();
		IObjectWithSite sited = information;
		sited.SetSite(new DataConnection(new OdbcConnection()));

		Assert.Equal("PUBLIC", information.GetValue("DefaultSchema"));
		Assert.Equal(30, information.GetValue("TableMaxLength"));
		Assert.Null(information.GetValue("NeverAdded"));
		Guid riid = Guid.Empty;
		IntPtr site;
		Assert.Throws<NotImplementedException>(() => sited.GetSite(ref riid, out site));
	}
}
