/*
 * Exception for a file that could not be deleted. The constructor stores the file name, and
 * Message formats it into a localized resource text on every read.
 */
using System;
using TelsaLor.Client.BusinessLayer.Properties;

namespace TelsaLor.Client.BusinessLayer.Exceptions
{
    [Serializable]
    public class DeleteTelsaLorFileException : BaseBusinessException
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
                return string.Format(Resources.ExceptionDeleteTelsaLorFile, _fileName);
            }
        }

        public DeleteTelsaLorFileException(string fileName)
        {
            _fileName = fileName;
        }
    }
}
