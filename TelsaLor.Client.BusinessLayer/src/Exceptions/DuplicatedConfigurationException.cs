/*
 * Exception for duplicated configurations, built from either one name or several. The text is
 * formatted once in the constructor, so Message just returns the stored result.
 */
using System;
using System.Collections.Generic;
using TelsaLor.Client.BusinessLayer.Properties;

namespace TelsaLor.Client.BusinessLayer.Exceptions
{
    [Serializable]
    public class DuplicatedConfigurationException : BaseBusinessException
    {
        private string _configurationName;
        private string _message;

        /// <summary>
        /// Retorna uma mensagem de erro para o usuário final.
        /// </summary>
        public override string Message
        {
            get
            {
                return _message;
            }
        }

        public DuplicatedConfigurationException(string configurationName) 
        {
            _configurationName = configurationName;

            _message = string.Format(
                Resources.DuplicatedConfigurationException, 
                _configurationName);
        }

        /// <summary>
        /// Names are joined with a bare comma, so "A" and "B" give "A,B", and an empty sequence
        /// gives empty text. This constructor uses the plural resource text instead of the singular
        /// one.
        /// </summary>
        public DuplicatedConfigurationException(IEnumerable<string> configurationsName) 
        {
            _configurationName = string.Join(",", configurationsName);

            _message = string.Format(
                Resources.DuplicatedsConfigurationException,
                _configurationName);
        }
    }
}
