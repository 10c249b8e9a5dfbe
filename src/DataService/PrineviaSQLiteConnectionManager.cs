using System.Data.Common;
using System.Data.SQLite;
using System.IO;

namespace AlteNex.DataService
{
    using System;
    using System.Data;

    using AlteNex.PrineviaGlobal;

    public static class PrineviaSQLiteConnectionManager
    {
        private static SQLiteConnection DatabaseConnection = null;

        private static void CheckDatabaseExists()
        {
            // check if database exists
            if (File.Exists(Directories.ExpectedDatabaseFileName) == false)
            {
                // database not found, so create it from the template

                try
                {
                    // check for folder existence
                    if (Directory.Exists(Directories.ExpectedUserPath)==false)
                    {
                        Directory.CreateDirectory(Directories.ExpectedUserPath);
                    }
                
                    // copy template to standard location

                    File.Copy(Directories.TemplateDatabaseName,Directories.ExpectedDatabaseFileName);
                    
                }

                catch
                {
                    // hard error

                    throw;
                }
            }
        }

        private static SQLiteConnection GetDatabaseConnection()
        {
            // verify that any database exists (or wire one up)
            if (DatabaseConnection == null)
            {
                // check if database exists
                CheckDatabaseExists();
                
                // no connection so build one

                DatabaseConnection = new SQLiteConnection("Data Source = '" + Directories.ExpectedDatabaseFileName + "'; Version = 3; FailIfMissing = True");

                DatabaseConnection.Open();
            }
            else
            {
                if (DatabaseConnection.State != ConnectionState.Open)
                {
                    DatabaseConnection.Open();
                }
            }

            return DatabaseConnection;
        }

        public static SQLiteCommand CreateCommand(string query)
        {
            // return a command on the connection

            SQLiteCommand sqLiteCommand = new SQLiteCommand(GetDatabaseConnection()){CommandText = query};

            // prepare command

            sqLiteCommand.Prepare();

            return sqLiteCommand;

        }

        public static void ReleaseConnection()
        {
            if (DatabaseConnection != null)
            {
                if ((DatabaseConnection.State != ConnectionState.Closed) && (DatabaseConnection.State != ConnectionState.Broken))
                {
                    try
                    {
                        // clear any cached settings

                        DatabaseConnection.ClearCachedSettings();
                        DatabaseConnection.Close();
                        DatabaseConnection = null;
                    }
                    
                    // ReSharper disable once EmptyGeneralCatchClause
                    catch
                    {
                    }
                }
            }

        }
        
    }
}
