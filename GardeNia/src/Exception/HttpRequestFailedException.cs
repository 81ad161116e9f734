/*
 * Exception carrying an HTTP status as an int, so HttpStatusCode.NotFound is stored as 404, plus
 * an optional dynamic description. A string second argument binds to the message constructor, so
 * only a non-string object reaches Description.
 */
using System.Net;

namespace GardeNia.Exception
{
    public class HttpRequestFailedException : System.Exception
    {
        public int StatusCode { get; set; }
        public dynamic Description { get; set; }
        public HttpRequestFailedException() : base()
        {
            
        }
        public HttpRequestFailedException(HttpStatusCode statusCode) : base()
        {
            StatusCode = (int)statusCode;
        }
        public HttpRequestFailedException(HttpStatusCode statusCode, object description) : base()
        {
            StatusCode = (int)statusCode;
            Description = description;
        }
        public HttpRequestFailedException(HttpStatusCode statusCode, string message) : base(message)
        {
            StatusCode = (int)statusCode;
        }

        public HttpRequestFailedException(HttpStatusCode statusCode, string message, System.Exception inner) : base(message, inner)
        {
            StatusCode = (int)statusCode;
        }
    }
}
