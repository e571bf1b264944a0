/*
 * Reports an unsupported file extension. The extension passed to the constructor is formatted into
 * the ExceptionFileNotSupported resource text each time Message is read.
 */
using System;

using TelsaLor.Client.BusinessLayer.Properties;

namespace TelsaLor.Client.BusinessLayer.Exceptions
{
    [Serializable]
    public class FileNotSupportedException : BaseBusinessException
    {
        private string _extension;

        public override string Message
        {
            get { return String.Format(Resources.ExceptionFileNotSupported, _extension); }
        }

        public FileNotSupportedException(string extension) : base()
        {
            _extension = extension;
        }
    }
}
