using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

using TelsaLor.Client.BusinessLayer.ModelCAD;
using TelsaLor.Client.DataLayer.Enum;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Client.DTO;

using WW.Cad.Model.Entities;

namespace TelsaLor.Client.BusinessLayer.Interfaces
{
    public interface IService
    {
        /// <summary>
        ///   <c>true</c> if loaded file has appropiate scale, <c>false</c> otherwise.
        /// </summary>
        bool IsScaleValid { get; }

        /// <summary>
        ///   <c>true</c> if loaded file has objects in Z axis other than zero, <c>false</c> otherwise. 
        /// </summary>
        bool IsZAxisValid { get; }

        /// <summary>
        ///   <c>true</c> to show warning about the Z axis values, <c>false</c> otherwise. 
        /// </summary>
        bool ShowZAxisWarning { get; }

        void LoadFile(string fileName);

        /// <summary>
        ///   Gets the layers in the current drawing, sorted by layer name, from zero to nine, then A to Z
        /// </summary>
        /// <returns>
        ///   List of layers available in the current CAD file.
        /// </returns>
        Task<List<AutoCadLayer>> CADGetAllLayersAsync();

        Task<List<Tuple<string, Bitmap>>> CADGetAllColorsAsync(string layerName, CadObjectTypeEnum? type);

        Task<List<string>> CADGetAllLineTypesAsync(string layerName, CadObjectTypeEnum? type);

        Task<List<string>> CADGetAllBlockNamesAsync(string layerName);

        Task<List<string>> CADGetAllAttributesAsync(string layerName);

        Task<List<string>> CADGetAllAdvancedPropertiesAsync(CadObjectTypeEnum type);

        Task<decimal> CADCountEntitiesWithConfigAsync(ConfigObject config);

        Task<bool> CADAnyEntitiesWithConfigAsync(ConfigObject config);

        Task<ConfigObject> CADSetConfigFromEntity(DxfEntity entity);

        IEnumerable<DxfEntity> CADGetEntitiesWithConfig(ConfigObject config);

        IDictionary<string, IList<DxfEntity>> CADGetConfiguredEntities();

        ICADViewer CADGetViewControl();

        /// <summary>
        ///   Shows the objects of the specified layer(s).
        /// </summary>
        /// <param name="layers">Layers to show.</param>
        /// <returns>Entities of the specified layer(s).</returns>
        List<DxfEntity> ShowLayers(IEnumerable<string> layers);

        void SelectObjects(string nameLayer, CadObjectTypeEnum objType, string objColor, string nameObject, string shape);

        void ShowModelessDialog(Form window);

        void CreateDebugLayer(IEnumerable<DTOGenerateBudget> objects);

        Dictionary<int, decimal> GetObjectQuantity(IEnumerable<DTOGenerateBudget> objects);

        event EventHandler ReloadedCADFile;
    }
}
