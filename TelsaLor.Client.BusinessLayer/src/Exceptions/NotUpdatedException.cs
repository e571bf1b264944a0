using System;
using TelsaLor.Client.BusinessLayer.Properties;

namespace TelsaLor.Client.BusinessLayer.Exceptions
{
    [Serializable]
    public class NotUpdatedException : BaseBusinessException
    {
        /// <summary>
        /// Retorna uma mensagem de erro para o usuário final.
        /// </summary>
        public override string Message 
        {
            get
            {
                return Resources.NotUpdatedException;
            }
        }

        public NotUpdatedException()
        {
        }
    }
}
