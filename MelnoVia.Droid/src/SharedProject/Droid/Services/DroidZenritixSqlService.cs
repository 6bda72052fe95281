using SQLite.Net;
using SQLite.Net.Interop;
using SQLite.Net.Platform.XamarinAndroid;
using MelnoVia.Core.Interfaces;

namespace SharedProject.Droid.Services
{
    /// <summary>
    /// Returns the selected SQLConnection for use by the Repository Service
    /// </summary>
    class DroidZenritixSqlService : IZenritixSql
    {

        /// <summary>
        /// Simple static holder.
        /// </summary>
        private static ISQLitePlatform ourPlatform;

        /// <summary>
        /// Return an instance of a SQLite alchemy connection
        /// </summary>
        /// <param name="databasePath">path of database to use</param>
        /// <returns>ready to used SQLite Alchemy Connection</returns>
        public SQLiteConnection GetConnection(string databasePath)
        {
            //use a singleton patter for the platform provider.
            if (ourPlatform == null)
            {
                // The platform object is created once and shared. There is no lock, so concurrent
                // first calls may each create one.
                ourPlatform = new SQLitePlatformAndroid();
            }

            // A new connection is returned on every call, and the caller owns it and must dispose
            // it.
            return new SQLiteConnection(ourPlatform, databasePath);
        }
    }//class
}
