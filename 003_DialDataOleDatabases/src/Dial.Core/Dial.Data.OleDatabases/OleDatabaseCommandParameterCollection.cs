/*
 * Keeps an ordered list of OleDatabaseCommandParameter objects whose names Add keeps unique. It
 * offers lookup by position or name, removal, and enumeration for OleDatabaseCommand. The type
 * parameter CommandParameter is not used by any member, so items are always
 * OleDatabaseCommandParameter. Insertion order is the order in which parameters reach the
 * OleDbCommand.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dial.Data.OleDatabases
{
    /// <summary>
    /// This class provides a base blueprint for OLE database command parameter collecting.
    /// </summary>
    public class OleDatabaseCommandParameterCollection<CommandParameter> : IEnumerable
    {
        private List<OleDatabaseCommandParameter> m_ParameterCollection = 
            new List<OleDatabaseCommandParameter>();

        /// <summary>
        /// The enumerator is non-generic, so a foreach with a typed loop variable casts each item.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_ParameterCollection.GetEnumerator();
        }

        public OleDatabaseCommandParameter this[int i]
        {
            get { return m_ParameterCollection[i]; }
            set { m_ParameterCollection[i] = value; }
        }
        public OleDatabaseCommandParameter this[string parameterName]
        {
            // Returns the first parameter whose name matches exactly (case-sensitive) and throws
            // ArgumentException when none does.
            get {
                for (int i = 0; (i < m_ParameterCollection.Count); i++)
                {
                    if (m_ParameterCollection[i].Name == parameterName)
                    {
                        return m_ParameterCollection[i];
                    }
                }
                
                throw new System.ArgumentException("Unknown collection property name.");
            }
            set {
                // Replaces every parameter with a matching name; when nothing matches, nothing is
                // added. The incoming item's own name is not checked.
                for (int i = 0; (i < m_ParameterCollection.Count); i++)
                {
                    if (m_ParameterCollection[i].Name == parameterName)
                    {
                        m_ParameterCollection[i] = value;
                    }
                }
            }
        }

        public void Clear()
        {
            m_ParameterCollection.Clear();
        }
        /// <summary>
        /// Count is a method rather than a property, so callers must write Count().
        /// </summary>
        public int Count()
        {
            return m_ParameterCollection.Count;
        }

        public void Add(OleDatabaseCommandParameter commandParameterItem)
        {
            if (commandParameterItem == null)
            {
                return;
            }

            foreach (OleDatabaseCommandParameter item in 
                 m_ParameterCollection)
            {
                if (item.Name == commandParameterItem.Name)
                {
                    return;
                }
            }

            m_ParameterCollection.Add(commandParameterItem);
        }
        public void Delete(string commandParameterName)
        {
            if (string.IsNullOrEmpty(commandParameterName))
            {
                return;
            }

            foreach (OleDatabaseCommandParameter item in
                 m_ParameterCollection)
            {
                if (item.Name == commandParameterName)
                {
                    Delete(item);
                    // Breaking right after the removal is required; continuing the foreach over a
                    // list just modified would throw.
                    break;
                }
            }
        }
        public void Delete(OleDatabaseCommandParameter commandParameterItem)
        {
            if (commandParameterItem == null)
            {
                return;
            }

            // Without an Equals override in this class, Remove matches by reference and removes
            // only the first occurrence.
            m_ParameterCollection.Remove(commandParameterItem);
        }
    }
}
