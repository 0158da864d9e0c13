using System;

namespace Brivavan
{
    /// <summary>
    /// A service reply that could not be read as the expected JSON. Thrown by Api.TryParseResponse.
    /// </summary>
    public class HttpParseException : Exception
    {
        public HttpParseException(string message)
            : base(message)
        {
        }

        public HttpParseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
