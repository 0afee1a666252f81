using System;
using System.Collections.Generic;

namespace Structure
{
   /// <summary>
   /// Represents the update information. It should be the first class every new updated program should
   /// validate against (because there should never be changes in this class).
   /// </summary>
   [Serializable]
   public class UpdateInformation
   {
      /// <summary>
      /// Member variable for the version number
      /// </summary>
      public string Version = string.Empty;
      /// <summary>
      /// The URL where to find the update.
      /// </summary>
      public string UpdateURL = string.Empty;
      /// <summary>
      /// Some information about the update. Often, the list of changes to the software compared
      /// with the last version.
      /// </summary>
      public string Text = string.Empty;
      /// <summary>
      /// Member variable for the update priority
      /// </summary>
      public int Priority = 5;
      /// <summary>
      /// Checksum of the file (as md5 hash string code)
      /// </summary>
      public string CheckSum = string.Empty;
   }

   /// <summary>
   /// Represents the new update information (including tool settings)
   /// </summary>
   [Serializable()]
   public class UpdateInformation2 : UpdateInformation
   {
      /// <summary>
      /// A ToolSetting object given all the tool settings to be used
      /// </summary>
      public ToolSettings ExtendedSettings = new ToolSettings();
   }

    /// <summary>
    /// Represents the new update information without predefined options
   /// </summary>
   [Serializable()]
    public class UpdateInformation2b : UpdateInformation
    {
        /// <summary>
        /// Member variable for the option keys
        /// </summary>
        private string[] Keys;
        /// <summary>
        /// Member variable for the option values
        /// </summary>
        private object[] Values;


        /// <summary>
        /// Gets the option for the specified key or null if it doesn't exist
        /// </summary>
        public object GetOption(string key)
        {
            if (Keys != null && Values != null)
            {
                for (int a = 0; a < Keys.Length; a++)
                {
                    if (Keys[a] == key)
                    {
                        return Values[a];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the option on the given key
        /// </summary>
        /// <param name="key">The key</param>
        /// <param name="value">The value</param>
        public void SetOption(string key, object value)
        {
            if (Keys != null && Values != null)
            {
                for (int a = 0; a < Keys.Length; a++)
                {
                    if (Keys[a] == key)
                    {
                        Values[a] = value;
                        return;
                    }
                }
            }

            string[] tmpKeys;
            object[] tmpValues;
            if (Keys != null && Values != null)
            {
                tmpKeys = new string[Keys.LongLength + 1];
                tmpValues = new object[Values.LongLength + 1];
                Keys.CopyTo(tmpKeys, 0);
                Values.CopyTo(tmpValues, 0);
            }
            else
            {
                tmpKeys = new string[1];
                tmpValues = new object[1];
            }

            tmpKeys[tmpKeys.Length - 1] = key;
            tmpValues[tmpValues.Length - 1] = value;

            Keys = tmpKeys;
            Values = tmpValues;
        }

        /// <summary>
        /// Removes all options
        /// </summary>
        public void ClearOptions()
        {
            Keys = null;
            Values = null;
        }
    }
}
