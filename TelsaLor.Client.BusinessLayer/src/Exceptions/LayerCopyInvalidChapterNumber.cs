/*
 * Exception for an invalid chapter number during a layer copy. The constructor stores the number
 * and the configuration name as strings.
 */
using System;
using TelsaLor.Client.BusinessLayer.Properties;

namespace TelsaLor.Client.BusinessLayer.Exceptions
{
    [Serializable]
    public class LayerCopyInvalidChapterNumber : BaseBusinessException
    {
        string _chapterNumber;
        string _configName;

        /// <summary>
        /// Retorna uma mensagem de erro para o usuário final.
        /// </summary>
        public override string Message 
        {
            get
            {
                // The chapter number fills format index 0 and the configuration name fills index
                // 1. The text is rebuilt on each read of Message.
                return string.Format(Resources.LayerCopyInvalidChapterNumber, _chapterNumber, _configName);
            }
        }

        public LayerCopyInvalidChapterNumber(string chapterNumber, string configName) 
        {
            _chapterNumber = chapterNumber;
            _configName = configName;
        }
    }
}
