/*
 * Exception for service-level failures that records a user-facing message, the name of the failing
 * method and the data that was requested. Message is fixed to "ServiceException", and ex, when
 * given, becomes InnerException.
 */
using System;
namespace ZalteRio.Exceptions
{
    public class ServiceException : Exception
    {
        string _userMessage;
        string _methodName;
        string _requestedData;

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

        public string MethodName
        {
            get
            {
                return _methodName;
            }

            set
            {
                _methodName = value;
            }
        }
        public string RequestedData
        {
            get
            {
                return _requestedData;
            }

            set
            {
                _requestedData = value;
            }
        }
        /// <summary>
        /// All three values are stored as given and stay writable through the properties, so
        /// handlers may fill in or change them later.
        /// </summary>
        public ServiceException(string userMessage, string methodName, string requestedData, Exception ex = null)
        : base("ServiceException", ex)
        {
            _userMessage = userMessage;
            _methodName = methodName;
            _requestedData = requestedData;
        }
    }
}
