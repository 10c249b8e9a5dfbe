/*
 * Holds the paths, in a versioned folder under the user's Personal folder, for the working
 * database, the config file and saved graph images. It also holds template copies of the database
 * and config in the current directory.
 */
namespace AlteNex.PrineviaGlobal
{
    using System;
    using System.IO;

    public static class Directories
    {
        #region Constants

        /// <summary>
        /// These static fields are computed once, when the class is first used. The template paths
        /// capture the current directory at that moment, and all of the fields remain writable.
        /// </summary>
        public static string ExpectedUserPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.Personal), 
            "Prinevia Solutions", 
            "Prinevia", 
            "1.0");

        public static string ExpectedDatabaseFileName = Path.Combine(Directories.ExpectedUserPath, "Prinevia.db");

        public static string ExpectedConfigFileName = Path.Combine(Directories.ExpectedUserPath, "Prinevia.exe.config");

        public static string TemplateDatabaseName = Path.Combine(Directory.GetCurrentDirectory(), "prinevia.db");

        public static string TemplateConfigName = Path.Combine(Directory.GetCurrentDirectory(), "prinevia.exe.config");

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Builds a name in the form "AveragedData yyyy-MM-dd HH-mm-ss.png" from local time, inside
        /// ExpectedUserPath. An unmatched output type adds no extension, and two calls within the
        /// same second produce the same name.
        /// </summary>
        public static string GetGraphFileName(GraphDataType graphType, ImageOutputType outputType)
        {
            string ext = string.Empty;
            switch (outputType)
            {
                case ImageOutputType.Bitmap:
                    ext = ".bmp";
                    break;
                case ImageOutputType.Gif:
                    ext = ".gif";
                    break;
                case ImageOutputType.Jpeg:
                    ext = ".jpg";
                    break;
                case ImageOutputType.Png:
                    ext = ".png";
                    break;
            }

            string fileName = graphType.ToString() + " " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ext;
            return Path.Combine(Directories.ExpectedUserPath, fileName);
        }

        #endregion
    }
}
