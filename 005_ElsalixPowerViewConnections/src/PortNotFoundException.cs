/*
 * Exception for a port that could not be found; as an IOException it is caught by handlers for
 * general I/O errors, and its constructors only pass arguments to the base.
 */
using System;

namespace Elsalix.PowerView.Connections
{
    public class PortNotFoundException : System.IO.IOException
    {
        public PortNotFoundException() { }
        public PortNotFoundException(string message) : base(message) { }
        public PortNotFoundException(string message, int hResult) : base(message, hResult) { }
        public PortNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
