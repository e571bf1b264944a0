/*
 * Exception for an invalid article code during a layer copy. The constructor stores the code and
 * the configuration name, and Message formats a localized resource text on every read.
 */
using System;
using TelsaLor.Client.BusinessLayer.Properties;

namespace TelsaLor.Client.BusinessLayer.Exceptions
{
    [Serializable]
    public class LayerCopyInvalidArticleCode : BaseBusinessException
    {
        string _articleCode;
        string _configName;

        /// <summary>
        /// Retorna uma mensagem de erro para o usuário final.
        /// </summary>
        public override string Message 
        {
            get
            {
                // Only the configuration name is passed to the format.
                return string.Format(Resources.LayerCopyInvalidArticleCode, _configName);
            }
        }

        public LayerCopyInvalidArticleCode(string articleCode, string configName) 
        {
            _articleCode = articleCode;
            _configName = configName;
        }
    }
}
