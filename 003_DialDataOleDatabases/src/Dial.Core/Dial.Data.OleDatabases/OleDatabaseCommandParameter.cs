/*
 * Holds one command parameter as a mutable name, OleDbType and value; OleDatabaseCommand copies
 * these onto its OleDbCommand at execution, and the collection uses Name for lookup and duplicate
 * checks.
 */
using System;

namespace Dial.Data.OleDatabases
{
    /// <summary>
    /// A class that provides a base module for command's parameter through OLE database communication.
    /// </summary>
    public class OleDatabaseCommandParameter
    {
        private string m_Name = "";
        /// <summary>
        /// A parameter built without arguments keeps OleDbType.Empty and a null Value until the
        /// setters change them.
        /// </summary>
        private System.Data.OleDb.OleDbType m_Type = System.Data.OleDb.OleDbType.Empty;
        private object m_Value = null;

        public OleDatabaseCommandParameter()
        {
            m_Name = "";
            m_Type = System.Data.OleDb.OleDbType.Empty;
            m_Value = null;
        }
        public OleDatabaseCommandParameter(string parameterName, 
            System.Data.OleDb.OleDbType parameterType, object parameterValue)
        {
            // Values are stored unchecked; a null or empty name is accepted here.
            m_Name = parameterName;
            m_Type = parameterType;
            m_Value = parameterValue;
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        public System.Data.OleDb.OleDbType Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }
        public object Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
    }
}
