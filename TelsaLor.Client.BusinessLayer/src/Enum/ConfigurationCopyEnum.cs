/*
 * Bit flags that combine with bitwise OR: ArticlesFamilies | Configuration gives 9.
 */
using System;

namespace TelsaLor.Client.BusinessLayer.Enum
{
    [Flags]
    public enum ConfigurationCopyEnum
    {
        None = 0,
        ArticlesFamilies = 1 << 0,
        ConfigFam = 1 << 1,
        Variables = 1 << 2,
        Configuration = 1 << 3
    }
}
