/*
 * Provides connections to a SQLite database file in the local app-data folder. An empty file is
 * created whenever the path is requested and the file is absent, and Test creates a
 * Remaining_Files table.
 */
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Resources;
using GardeNia.FileManager;

namespace GardeNia
{
    public static class SQL
    {
        private static string GetSQLFilePath()
        {
            var path = Path.Combine(AppData.LocalPath, Resources.App_SQL_FileName);

            Trace.WriteLine(path);

            // Checked on every GetConnection call, so a deleted database file is recreated empty.
            if (!File.Exists(path))
            {
                SQLiteConnection.CreateFile(path);
            }
            
            return path;
        }

        private static string GetSQLUri()
        {
            return @"URI=file:" + GetSQLFilePath();
        }

        /// <summary>
        /// Returns an unopened connection; the caller opens and disposes it.
        /// </summary>
        public static SQLiteConnection GetConnection()
        {
            return new SQLiteConnection(GetSQLUri());
        }

        public static void Init()
        {

        }

        public static void Test()
        {
            using SQLiteConnection conn = GetConnection();

            conn.Open();
            using SQLiteCommand cmd = new SQLiteCommand(conn);
            // IF NOT EXISTS lets repeated calls succeed, and UNIQUE rejects inserting the same
            // path twice.
            cmd.CommandText = "CREATE TABLE IF NOT EXISTS Remaining_Files (path VARCHAR(260) NOT NULL UNIQUE)";
            cmd.ExecuteNonQuery();
            conn.Close();
        }
    }
}
