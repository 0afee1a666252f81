/*
 * Event payload that carries a message code, a detail code, message text, a method name, an
 * optional exception and a free-form tag; code outside the assembly can read these properties but
 * cannot set them.
 */
using System;
using System.Data.OleDb;

namespace Structure
{
    public class DBAEventArgs : System.EventArgs
    {
        public int MessageCode
        {
            get;
            internal set;
        }
        public int DetailCode
        {
            get;
            internal set;
        }
        public string Message
        {
            get;
            internal set;
        }
        public string MethodeName
        {
            get;
            internal set;
        }
        public System.Exception ThrownException
        {
            get;
            internal set;
        }
        public object Tag
        {
            get;
            internal set;
        }
    }
}
