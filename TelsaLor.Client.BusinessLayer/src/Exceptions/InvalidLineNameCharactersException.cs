/*
 * Carries no data; every read of Message returns the InvalidCharactersLineName resource text, so
 * the constructor takes no arguments.
 */
using System;
using TelsaLor.Client.BusinessLayer.Properties;

namespace TelsaLor.Client.BusinessLayer.Exceptions
{
    [Serializable]
    public class InvalidLineNameCharactersException : BaseBusinessException
    {
        public override string Message
        {
            get { return Resources.InvalidCharactersLineName; }
        }

        public InvalidLineNameCharactersException() : base()
        {
        }
    }
}
