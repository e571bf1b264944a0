/*
 * Exception for configurations whose names are duplicated. The constructor joins the names into
 * one string, and Message formats it into a localized resource text on every read.
 */
using System;
using System.Collections.Generic;
using TelsaLor.Client.BusinessLayer.Properties;

namespace TelsaLor.Client.BusinessLayer.Exceptions
{
    [Serializable]
    public class DuplicatedNameConfigurationException : BaseBusinessException
    {
        string _configurationName;

        /// <summary>
        /// Retorna uma mensagem de erro para o usuário final.
        /// </summary>
        public override string Message 
        {
            get
            {
                return string.Format(Resources.DuplicatedNameConfigurationException, _configurationName);
            }
        }

        public DuplicatedNameConfigurationException(IEnumerable<string> configurationsName) 
        {
            // Names are joined with a bare comma, so "A" and "B" give "A,B".
            _configurationName = string.Join(",", configurationsName);
        }
    }
}
