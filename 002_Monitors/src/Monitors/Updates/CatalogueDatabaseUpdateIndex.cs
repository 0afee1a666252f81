using Dial.IO;
using System;
using System.Collections.Generic;

namespace Dial.Catalogues.Update
{
    /// <summary>
    /// The database updates available to Dial applications.
    /// </summary>
    [Serializable()]
    public class CatalogueDatabaseUpdateIndex
    {
        private Dictionary<string, object> m_DatabaseUpdates = new Dictionary<string, object>();

        public CatalogueDatabaseUpdateIndex()
        {
        }

        public CatalogueDatabaseUpdateIndex(Dictionary<string, object> databaseUpdates)
        {
            m_DatabaseUpdates = databaseUpdates;
        }

        /// <summary>
        /// Database updates indexed by the dictionary key (which contains information relevant to a particular update).
        /// </summary>
        public Dictionary<string, object> DatabaseUpdates
        {
            get
            {
                return m_DatabaseUpdates;
            }
            set
            {
                m_DatabaseUpdates = value;
            }
        }

        /// <summary>
        /// Splits the database update key up into the timestamp of the update file for which the update script can run on
        /// and the version of the application for which that update is compatible with.
        /// </summary>
        /// <returns>A collection of strings containing the key information split on whitespace.</returns>
        public string[] SplitDictionaryKeyInformation(string dictionaryKey)
        {
            string[] keyInformation = new string[0];

            if (string.IsNullOrEmpty(dictionaryKey))
            {
                return keyInformation;
            }

            keyInformation = dictionaryKey.Split(' ');
            return keyInformation;
        }

        /// <summary>
        /// Returns the database update published thats dictionary key object value has the highest priority.
        /// </summary>
        public object RelevantUpdates(string catalogueVersion, long databaseTimestamp)
        {
            if (string.IsNullOrEmpty(catalogueVersion) || databaseTimestamp < 0)
            {
                return null;
            }

            if (m_DatabaseUpdates.Count == 0)
            {
                return null;
            }

            int minor = FileUtilities.VersionToInts(catalogueVersion)[0];

            Dictionary<long, object> t_Updates = new Dictionary<long, object>();

            long latestTimestamp = 0;

            foreach (KeyValuePair<string, object> kvpUpdate in m_DatabaseUpdates)
            {
                long updateFileTimestamp = long.Parse(SplitDictionaryKeyInformation(kvpUpdate.Key)[0]);
                string updateProductVersion = SplitDictionaryKeyInformation(kvpUpdate.Key)[1];

                if (FileUtilities.VersionToInts(updateProductVersion)[0] == minor)
                {
                    if (updateFileTimestamp > databaseTimestamp)
                    {
                        t_Updates[updateFileTimestamp] = kvpUpdate.Value;

                        if (updateFileTimestamp > latestTimestamp)
                        {
                            latestTimestamp = updateFileTimestamp;
                        }
                    }
                }
            }

            if (t_Updates.Count > 0)
            {
                return t_Updates[latestTimestamp];
            }

            return null;
        }


    }
}
