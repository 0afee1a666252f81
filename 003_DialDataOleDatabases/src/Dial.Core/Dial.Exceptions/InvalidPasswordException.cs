using System;

namespace Dial.Exceptions
{
    /// <summary>
    /// The exception thrown when a text can't be decrypted with the given password.
    /// </summary>
    public class InvalidPasswordException : Exception
    {
        public InvalidPasswordException(string message)
            : base(message)
        {
        }
    }
}
