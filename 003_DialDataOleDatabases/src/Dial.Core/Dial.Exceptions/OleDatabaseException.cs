using System;

namespace Dial.Exceptions
{
    /// <summary>
    /// The exception thrown when an Ole database could not be opened, closed or worked on.
    /// </summary>
    public class OleDatabaseException : Exception
    {
        public OleDatabaseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
