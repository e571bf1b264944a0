/*
 * Exception with no data of its own; Message returns the InvalidLineDescription resource text,
 * looked up on each access.
 */
using System;
using TelsaLor.Client.BusinessLayer.Properties;

namespace TelsaLor.Client.BusinessLayer.Exceptions
{
    [Serializable]
    public class InvalidLineDescriptionException : BaseBusinessException
    {
        public override string Message
        {
            get { return Resources.InvalidLineDescription; }
        }

        public InvalidLineDescriptionException() : base()
        {
        }
    }
}
