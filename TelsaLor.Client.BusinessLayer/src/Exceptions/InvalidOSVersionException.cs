/*
 * Exception without data of its own; its Message is taken from the InvalidOSVersionException
 * resource each time it is read.
 */
using System;
using TelsaLor.Client.BusinessLayer.Properties;

namespace TelsaLor.Client.BusinessLayer.Exceptions
{
    [Serializable]
    public class InvalidOSVersionException : BaseBusinessException
    {
        public override string Message
        {
            get { return Resources.InvalidOSVersionException; }
        }

        public InvalidOSVersionException() : base()
        {
        }
    }
}
