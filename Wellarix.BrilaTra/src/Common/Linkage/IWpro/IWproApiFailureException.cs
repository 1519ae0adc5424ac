/*
 * Exception for a failed IWpro API call that carries the endpoint, the HTTP status and the
 * response body. ErrorLogOutput formats these three values into the logged error message.
 */
using System;
using System.Net;

namespace Wellarix.BrilaTra.Common.Linkage.IWpro
{
    public class IWproApiFailureException : Exception
    {
        public string EndPoint { get; set; }
        public HttpStatusCode StatusCode { get; protected set; }
        public string Content { get; protected set; }

        /// <summary>
        /// Without a message argument, the base Exception supplies its default message.
        /// </summary>
        public IWproApiFailureException(string endPoint, HttpStatusCode statusCode, string content)
        {
            EndPoint = endPoint;
            StatusCode = statusCode;
            Content = content;
        }

        public IWproApiFailureException(string message, string endPoint, HttpStatusCode statusCode, string content)
            : base(message)
        {
            EndPoint = endPoint;
            StatusCode = statusCode;
            Content = content;
        }
    }
}
