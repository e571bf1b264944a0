/*
 * Parameterless exception whose Message is the InvalidLineName resource text, fetched whenever
 * Message is read.
 */
using System;
using TelsaLor.Client.BusinessLayer.Properties;

namespace TelsaLor.Client.BusinessLayer.Exceptions
{
    [Serializable]
    public class InvalidLineNameException : BaseBusinessException
    {
        public override string Message
        {
            get { return Resources.InvalidLineName; }
        }

        public InvalidLineNameException() : base()
        {
        }
    }
}
