/*
 * HttpExtensions throws this for failed responses. It carries the response and the inner request
 * exception that holds the body text.
 */
using System;
using System.Net.Http;

namespace Demands.Mobile.Common.Exceptions
{
    public class HttpException : Exception
    {
        public HttpRequestException RequestException { get; private set; }

        /// <summary>
        /// By the time this is thrown, the response content has already been read and disposed, so
        /// take the body text from RequestException instead.
        /// </summary>
        public HttpResponseMessage ResponceMessage { get; private set; }

        public HttpException(string message, HttpResponseMessage responseMessage, HttpRequestException ex) : base(message)
        {
            RequestException = ex;
            ResponceMessage = responseMessage;
        }
    }
}
