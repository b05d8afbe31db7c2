/*
 * An exception that carries only a message and derives from ApplicationException; its constructor
 * hands the message to the base class.
 */
using System;

namespace Demands.Mobile.Common.Exceptions
{
    public class DemandsUnauthorizedException : ApplicationException
    {
        public DemandsUnauthorizedException(string message):base(message)
        {
        }
    }
}
