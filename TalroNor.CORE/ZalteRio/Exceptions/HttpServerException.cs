/*
 * Exception that records a failed HTTP exchange: the response content, the request method, the
 * status code and a message meant for the user. Its Message is always the fixed text
 * "HttpServerException", so the detail lives only in these properties; an optional inner exception
 * keeps the underlying cause.
 */
using Newtonsoft.Json;
using ZalteRio.Commons;
using System;
using System.Net;
using System.Net.Http;

namespace ZalteRio.Exceptions
{
    public class HttpServerException : Exception
    {
        /// <summary>
        /// Backing fields for the public properties; each setter can replace its value after
        /// construction.
        /// </summary>
        HttpContent _httpServerContent;
        HttpMethod _methodType;
        HttpStatusCode _statusCode;
        string _userMessage;

        public HttpContent HttpServerContent
        {
            get
            {
                return _httpServerContent;
            }

            set
            {
                _httpServerContent = value;
            }
        }

        public HttpMethod MethodType
        {
            get
            {
                return _methodType;
            }

            set
            {
                _methodType = value;
            }
        }

        public HttpStatusCode StatusCode
        {
            get
            {
                return _statusCode;
            }

            set
            {
                _statusCode = value;
            }
        }

        public string UserMessage
        {
            get
            {
                return _userMessage;
            }

            set
            {
                _userMessage = value;
            }
        }

        /// <summary>
        /// ex is optional; when it is omitted, InnerException stays null.
        /// </summary>
        public HttpServerException(HttpContent httpServerContent, HttpMethod methodType, HttpStatusCode statusCode, string userMessage, Exception ex = null)
        : base("HttpServerException", ex)
        {
            _httpServerContent = httpServerContent;
            _methodType = methodType;
            _statusCode = statusCode;
            _userMessage = userMessage;
        }
    }
}
