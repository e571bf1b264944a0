using System.Reflection;
using TelsaLor.Metadata.Const;

[assembly: AssemblyTitle(AssemblyInfo.PRODUCT_NAME)]
[assembly: AssemblyProduct(AssemblyInfo.PRODUCT_NAME)]
[assembly: AssemblyCompany(AssemblyInfo.COMPANY)]
[assembly: AssemblyCopyright(AssemblyInfo.COPYRIGHT)]
[assembly: AssemblyVersion(AssemblyInfoWindows.WINDOWS_ASSEMBLY_VERSION)]
[assembly: AssemblyFileVersion(AssemblyInfo.ASSEMBLY_FILE_VERSION)]
