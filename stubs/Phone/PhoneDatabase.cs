// Stands in for the Android head's DrasaVel.Data.dbinterface implementation: a SQLite file in the folder
// named by the setting PHONE_DATA (default: a folder under the temp dir).
using System;
using System.IO;
using DrasaVel.Data;
using SQLite;

namespace Phone
{
    public class PhoneDatabase : dbinterface
    {
        public static string Folder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("PHONE_DATA");
                return string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "drasavel-phone") : folder;
            }
        }

        public SQLiteConnection GetConnection()
        {
            Directory.CreateDirectory(Folder);
            return new SQLiteConnection(Path.Combine(Folder, "DrasaVel.db3"));
        }
    }
}
