/*
 * Exception for a file that already exists. The constructor stores the file name, and Message
 * formats it into a localized resource text each time it is read.
 */
using System;
using TelsaLor.Client.BusinessLayer.Properties;

namespace TelsaLor.Client.BusinessLayer.Exceptions
{
    [Serializable]
    public class FileTelsaLorExistsException : BaseBusinessException
    {
        /// <summary>
        /// A null name is formatted as empty text.
        /// </summary>
        string _fileName;

        /// <summary>
        /// Retorna uma mensagem de erro para o usuário final.
        /// </summary>
        public override string Message 
        {
            get
            {
                return string.Format(Resources.ExceptionTelsaLorExists, _fileName);
            }
        }

        public FileTelsaLorExistsException(string fileName)
        {
            _fileName = fileName;
        }
    }
}
