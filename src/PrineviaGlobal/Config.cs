/*
 * Reads and writes single appSettings entries in the file named by
 * Directories.ExpectedConfigFileName. Each call opens that file afresh through
 * ConfigurationManager, and nothing is cached. A read first checks that the file exists, and
 * returns an empty string when the file, section or key is missing. A write opens the file without
 * that check, then sets or adds the key and saves.
 */
namespace AlteNex.PrineviaGlobal
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Linq;

    internal static class Config
    {
        #region Static Methods

        /// <summary>
        ///     Don't try to open until we are sure it is there first
        /// </summary>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        private static bool ConfigFileExists()
        {
            return File.Exists(Directories.ExpectedConfigFileName);
        }

        /// <summary>
        /// Maps the expected path as the exe configuration with ConfigurationUserLevel.None, so the
        /// mapped file itself is the one read and saved, not the running program's own config.
        /// </summary>
        private static Configuration OpenConfig()
        {
            var fileMap = new ExeConfigurationFileMap { ExeConfigFilename = Directories.ExpectedConfigFileName };
            return ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
        }

        /// <summary>
        /// Exceptions from opening or parsing the file are rethrown unchanged; only a missing file,
        /// section or key yields the empty-string result.
        /// </summary>
        public static string ReadConfigSetting(string key)
        {
            var result = string.Empty;
            try
            {
                if (ConfigFileExists())
                {
                    Configuration cfg = OpenConfig();
                    if (cfg != null)
                    {
                        AppSettingsSection appSection = cfg.AppSettings;
                        if (appSection != null)
                        {
                            KeyValueConfigurationCollection kvp = appSection.Settings;
                            if (kvp != null && kvp.AllKeys.Contains(key))
                            {
                                result = kvp[key].Value;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return result;
        }

        /// <summary>
        /// Overwrites an existing key or appends a new one. Save writes the configuration back
        /// whenever it opened, even if the settings collection was null and nothing changed.
        /// </summary>
        public static void WriteConfigSetting(string key, string value)
        {
            try
            {
                Configuration cfg = OpenConfig();
                if (cfg != null)
                {
                    AppSettingsSection appSection = cfg.AppSettings;
                    if (appSection != null)
                    {
                        KeyValueConfigurationCollection kvp = appSection.Settings;
                        if (kvp != null)
                        {
                            if (kvp.AllKeys.Contains(key))
                            {
                                kvp[key].Value = value;
                            }
                            else
                            {
                                kvp.Add(new KeyValueConfigurationElement(key, value));
                            }
                        }
                    }

                    cfg.Save();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion
    }
}
