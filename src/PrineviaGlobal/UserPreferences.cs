/*
 * Exposes user preferences as static string properties, each bound to one appSettings key through
 * Config. Every get reads the config file anew, and every set writes and saves it at once. Missing
 * keys read as empty strings, and nothing converts values, so graph limits are stored and returned
 * as text. The nested classes group a minimum and a maximum per graph kind, with keys formed as
 * the graph name, an underscore, then Minimum or Maximum.
 */
namespace AlteNex.PrineviaGlobal
{
    public static class UserPreferences
    {
        #region Public Properties

        /// <summary>
        /// Reads and writes the DefaultUnits key; a failure to open or save the file surfaces as an
        /// exception from Config.
        /// </summary>
        public static string DefaultUnits
        {
            get
            {
                return Config.ReadConfigSetting("DefaultUnits");
            }

            set
            {
                Config.WriteConfigSetting("DefaultUnits", value);
            }
        }

        /// <summary>
        /// Uses the same read and write path as DefaultUnits, under the DefaultMonitor key.
        /// </summary>
        public static string DefaultMonitor
        {
            get
            {
                return Config.ReadConfigSetting("DefaultMonitor");
            }

            set
            {
                Config.WriteConfigSetting("DefaultMonitor", value);
            }
        }

        #endregion

        #region Public Sub-Classes

        /// <summary>
        /// Only groups the three graph kinds; it holds no state of its own.
        /// </summary>
        public static class Graphs
        {
            #region Public Sub-Classes

            public static class Average
            {
                #region Public Properties

                /// <summary>
                /// Returns an empty string until a value has been written for this key.
                /// </summary>
                public static string Minimum
                {
                    get
                    {
                        return Config.ReadConfigSetting("AverageGraph_Minimum");
                    }

                    set
                    {
                        Config.WriteConfigSetting("AverageGraph_Minimum", value);
                    }
                }

                public static string Maximum
                {
                    get
                    {
                        return Config.ReadConfigSetting("AverageGraph_Maximum");
                    }

                    set
                    {
                        Config.WriteConfigSetting("AverageGraph_Maximum", value);
                    }
                }

                #endregion
            }

            /// <summary>
            /// Its keys are prefixed RawGraph, and each get or set opens the file again.
            /// </summary>
            public static class Raw
            {
                #region Public Properties

                public static string Minimum
                {
                    get
                    {
                        return Config.ReadConfigSetting("RawGraph_Minimum");
                    }

                    set
                    {
                        Config.WriteConfigSetting("RawGraph_Minimum", value);
                    }
                }

                public static string Maximum
                {
                    get
                    {
                        return Config.ReadConfigSetting("RawGraph_Maximum");
                    }

                    set
                    {
                        Config.WriteConfigSetting("RawGraph_Maximum", value);
                    }
                }

                #endregion
            }

            /// <summary>
            /// Its keys are prefixed SDGraph, and it follows the same empty-when-unset rule.
            /// </summary>
            public static class SD
            {
                #region Public Properties

                public static string Minimum
                {
                    get
                    {
                        return Config.ReadConfigSetting("SDGraph_Minimum");
                    }

                    set
                    {
                        Config.WriteConfigSetting("SDGraph_Minimum", value);
                    }
                }

                public static string Maximum
                {
                    get
                    {
                        return Config.ReadConfigSetting("SDGraph_Maximum");
                    }

                    set
                    {
                        Config.WriteConfigSetting("SDGraph_Maximum", value);
                    }
                }

                #endregion
            }

            #endregion
        }

        #endregion
    }
}
