/*
 * Keys edit forms; SearchBoxInline.TargetFormWindows picks one from WindowsInstance.Forms. Values
 * are explicit multiples of a thousand, and each is also its window's WindowCode, stored with the
 * window's saved position.
 */
namespace TelsaLor.Client.BasePresentation.Enum
{
    public enum FormWindowsEnum
    {
        Budget = 1000,
        BudgetGenerator = 2000,
        Client = 3000,
        CompArticle = 4000,
        CompArticleFamily = 5000,
        CompArticleSubFamily = 6000,
        ConfigChapter = 7000,
        ConfigVariable = 8000,
        CloneLayer = 10000
    }
}
