/*
 * An HttpRequestException that also keeps the raw response body as text, so the body is still
 * available after the response content is disposed. HttpExtensions creates it with a status
 * summary as the message.
 */
using System;
using System.Net.Http;

namespace Demands.Mobile.Common.Exceptions
{
    internal class HttpRequestWithContentException : HttpRequestException
    {
        public string Content { get; }

        public HttpRequestWithContentException(string content)
        {
            Content = content;
        }

        public HttpRequestWithContentException(string message, string content)
            : base(message)
        {
            Content = content;
        }

        public HttpRequestWithContentException(string message, Exception inner, string content)
            : base(message, inner)
        {
            Content = content;
        }
    }
}
