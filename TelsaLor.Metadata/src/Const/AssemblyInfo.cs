namespace TelsaLor.Metadata.Const
{


    public static class AssemblyInfo
    {
        public const string WINDOWS_ASSEMBLY_VERSION = "1.6.05";
        public const string WINDOWS_ASSEMBLY_FILE_VERSION = "1.6.05";

        public const string ASSEMBLY_VERSION = "1.6.05";
        public const string ASSEMBLY_FILE_VERSION = "1.6.05";

        public const string COMPANY = "LORVAREN";
        public const string PRODUCT_NAME = "TelsaLor";
        public const string COPYRIGHT = "Copyright © LORVAREN 2015";
    }
}
