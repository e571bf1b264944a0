/*
 * Keys list windows; SearchBoxInline.TargetListWindows picks one for WindowManager.GetListWindow.
 * Values are explicit multiples of ten, and each is also its window's WindowCode, stored with the
 * window's saved position.
 */
namespace TelsaLor.Client.BasePresentation.Enum
{
    public enum ListWindowsEnum
    {
        BudgetsAll = 10,
        ConfigComponents = 20,
        ConfigChapters = 30,
        ConfigVariables = 40,
        CompArticles = 50,
        CompArticleFamilies = 60,
        CompArticleParentFamilies = 70,
        CompArticleSubFamilies = 80,
        LinesManager = 90
    }
}
