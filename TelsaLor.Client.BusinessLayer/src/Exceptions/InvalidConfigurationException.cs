/*
 * Internal exception, usable only inside this assembly, for a configuration element that does not
 * hold the required value. It stores four strings, and Message formats them into one localized
 * text.
 */
using TelsaLor.Client.BusinessLayer.Properties;

namespace TelsaLor.Client.BusinessLayer.Exceptions
{
    internal class InvalidConfigurationException : BaseBusinessException
    {
        string _elementName;
        string _currentValue;
        string _mustHaveValue;
        string _sourceComponent;

        /// <summary>
        /// Retorna uma mensagem de erro para o usuário final.
        /// </summary>
        public override string Message
        {
            get
            {
                // The arguments fill format indices 0 to 3 in this order: element, current value,
                // required value, source component. Reordering them changes the message.
                return string.Format(
                    Resources.InvalidConfigurationException, 
                    _elementName, 
                    _currentValue, 
                    _mustHaveValue, 
                    _sourceComponent);
            }
        }

        public InvalidConfigurationException(string elementName, string currentValue, string mustHaveValue, string sourceComponent) 
        {
            _elementName = elementName;
            _currentValue = currentValue;
            _mustHaveValue = mustHaveValue;
            _sourceComponent = sourceComponent;
        }
    }
}
