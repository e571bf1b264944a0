namespace TelsaLor.Client.BusinessLayer.ModelCAD
{
    /// <summary>
    /// An object picked in the CAD software, handed on by ServiceBusiness.OnChangedSelectionCADSoftware.
    /// </summary>
    public class AutoCadObject
    {
    }
}
