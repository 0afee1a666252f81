using System;
using System.IO;

namespace Structure
{
    /// <summary>
    /// The tool's settings store: options that are kept in the settings file (ToolSettings, saved with
    /// SaveSettings), read as session options too.
    /// </summary>
    public static class ToolSettingsAccess
    {
        #region Class Member

        private static ToolSettings m_Settings = null;

        #endregion

        /// <summary>
        /// Gets the settings file: ToolSettings.dat in the user's application data folder of the RalneRen PlugIns
        /// </summary>
        private static string SettingsFileName
        {
            get
            {
                return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "RalneRen PlugIns"), "ToolSettings.dat");
            }
        }

        /// <summary>
        /// Gets the settings, read from the settings file the first time (new settings if there is none)
        /// </summary>
        private static ToolSettings Settings
        {
            get
            {
                if (m_Settings == null)
                {
                    try
                    {
                        if (System.IO.File.Exists(SettingsFileName))
                            m_Settings = (ToolSettings)Helper.Deserialize(SettingsFileName);
                    }
                    catch
                    {
                        m_Settings = null;
                    }
                    if (m_Settings == null)
                        m_Settings = new ToolSettings();
                }
                return m_Settings;
            }
        }

        /// <summary>
        /// Gets an option
        /// </summary>
        /// <returns>The value of the option, null if it is not set</returns>
        public static object GetOption(string key)
        {
            object value;
            if (Settings.Content.TryGetValue(key, out value))
                return value;
            return null;
        }

        /// <summary>
        /// Sets an option (kept in the settings file with the next SaveSettings)
        /// </summary>
        public static void SetOption(string key, object value)
        {
            Settings.Content[key] = value;
        }

        /// <summary>
        /// Saves the options into the settings file
        /// </summary>
        public static void SaveSettings()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFileName));
            Helper.Serialize(Settings, SettingsFileName);
        }

        /// <summary>
        /// Gets an option of the running session: nothing sets one for the session only, so it is the option
        /// </summary>
        /// <returns>The value of the option, null if it is not set</returns>
        public static object GetSessionOption(string key)
        {
            return GetOption(key);
        }
    }
}
