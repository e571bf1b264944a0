using TelsaLor.Client.DataLayer.Model;

namespace TelsaLor.Client.BusinessLayer.Business
{
    public static class BllConfigObjectArticle
    {
        /// <summary>
        /// A new article row of the configuration, measured by the manual variable until another
        /// one is chosen.
        /// </summary>
        public static ConfigObjectArticle GetNew(ConfigObject configObject)
        {
            return new ConfigObjectArticle
            {
                ConfigObject = configObject,
                ConfigVariable = BllConfigVariable.GetManualVariable()
            };
        }
    }
}
