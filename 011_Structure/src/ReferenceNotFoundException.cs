/*
 * Exception raised with a message supplied by the caller; it adds no members of its own.
 */
using System;

namespace Structure
{
    public class ReferenceNotFoundException : Exception
    {
        public ReferenceNotFoundException(string message)
            : base(message) { ;}
    }
}
