namespace TelsaLor.Metadata.Const
{
    public static class PropertyConstSizes
    {
        /// <summary>
        /// Nome Genérico
        /// </summary>
        public const int NAME = 200;
        public const int HALF_NAME = NAME / 2;
        public const int SMALL_STRING = 20;
        public const int NUMBER = 10;
        public const int NUMBER_KEY = 36;
        /// <summary>
        /// CEPs
        /// </summary>
        public const int CEP = 10;
        /// <summary>
        /// Country Names
        /// </summary>
        public const int COUNTRY = NAME / 4;
        /// <summary>
        /// Descrição Genérica
        /// </summary>
        public const int DESCRIPTION = NAME * 20;
        /// <summary>
        /// Referências
        /// </summary>
        public const int REFERENCE = 20;
        public const int MAX_DECIMAL_PLACES = 8;
    }
}
