// Stand-in for SQLite.Net-PCL (SQLite.Net, .Interop, .Attributes, .Platform.XamarinAndroid): a thin layer over the served sqlite-net.
using SQLite.Net.Interop;

namespace SQLite.Net.Interop
{
	/// <summary>The native SQLite provider; sqlite-net brings its own, so this only marks the platform.</summary>
	public interface ISQLitePlatform
	{
	}
}

namespace SQLite.Net.Attributes
{
	/// <summary>Kept so the namespace exists; the project marks no column with it.</summary>
	[System.AttributeUsage(System.AttributeTargets.Property)]
	public class IgnoreAttribute : System.Attribute
	{
	}
}

namespace SQLite.Net.Platform.XamarinAndroid
{
	public class SQLitePlatformAndroid : ISQLitePlatform
	{
	}

	public partial class Resource
	{
		public partial class String
		{
			public static int ApplicationName;
			public static int Hello;
		}
	}
}

namespace SQLite.Net
{
	public class SQLiteConnection : SQLite.SQLiteConnection
	{
		public SQLiteConnection(ISQLitePlatform sqlitePlatform, string databasePath)
			: base(databasePath)
		{
			Platform = sqlitePlatform;
		}

		public ISQLitePlatform Platform { get; }

		public new TableQuery<T> Table<T>() where T : new()
		{
			return new TableQuery<T>(this);
		}
	}

	public class TableQuery<T> : SQLite.TableQuery<T>
	{
		public TableQuery(SQLite.SQLiteConnection connection)
			: base(connection)
		{
		}
	}
}
