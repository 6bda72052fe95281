using SQLite.Net;

namespace MelnoVia.Core.Interfaces
{
	/// <summary>
	///     Generic interface to the sqlite magic in each platform
	/// </summary>
	/// 
	public interface IZenritixSql
	{
		// get a conneciton to the persistence platform
		SQLiteConnection GetConnection (string databasePath);
	}
}
