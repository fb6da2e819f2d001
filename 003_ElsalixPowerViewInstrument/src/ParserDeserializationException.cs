/*
 * Signals a deserialization failure, with a default message, a custom one, or a custom one plus
 * its inner exception.
 */
using System;

namespace Elsalix.PowerView.Instrument
{
    public class ParserDeserializationException : ApplicationException
    {
        public ParserDeserializationException() : base("Deserialization error"){}

        public ParserDeserializationException(string message) : base(message){}
        public ParserDeserializationException(string message, Exception inner) : base(message, inner){}
    }
}
