namespace xfODBCSpecialization.Properties
{
	using System.ComponentModel;
	using System.Configuration;
	using System.Globalization;
	using System.Resources;
	using System.Runtime.CompilerServices;
	using System.Threading;

	internal class Resources
	{
		private static ResourceManager _resMgr;
		private static CultureInfo _resCulture;

		internal Resources()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static ResourceManager ResourceManager
		{
			get
			{
				if (Resources._resMgr == null)
				{
					Resources._resMgr = new ResourceManager("Resources", typeof(Resources).Assembly);
				}
				return Resources._resMgr;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static CultureInfo Culture
		{
			get
			{
				return Resources._resCulture;
			}
			set
			{
				Resources._resCulture = value;
			}
		}
	}

	public class Settings : ApplicationSettingsBase
	{
		private static Settings m_Value;
		private static object m_SyncObject = new object();

        public static Settings Value
        {
            get
            {
                if (m_Value == null)
                {
                    Monitor.Enter(m_SyncObject);
                    try
                    {
                        if (m_Value == null)
                        {
                            m_Value = new Settings();
                        }
                    }
                    finally
                    {
                        Monitor.Exit(m_SyncObject);
                    }
                }
                return m_Value;
            }
        }
	}
}
