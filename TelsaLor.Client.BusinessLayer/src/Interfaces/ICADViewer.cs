/*
 * Contract for a CAD view control. Callers show or hide layers and objects, highlight or hide
 * entities that match a ConfigObject, and read named property or attribute values. Selection
 * changes arrive through ObjectSelectionChanged, which uses the delegate declared here.
 */
using TelsaLor.Client.DataLayer.Model;

using WW.Cad.Model.Entities;

namespace TelsaLor.Client.BusinessLayer.Interfaces
{
    public delegate void CADObjectSelectedEventHandler(object sender, ObjectSelectionEventArgs e);

    public interface ICADViewer
    {
        event CADObjectSelectedEventHandler ObjectSelectionChanged;

        void ShowLayer(string layer);

        void HideLayer(string layer);

        void DeselectEntity();

        void ResetBounds();

        void ShowObjects(bool show);

        void HighlightEntitiesFromConfig(ConfigObject config);

        string GetPropertyValue(string propertyName);

        string GetAttributeValue(string attributeName);

        void HideObjectsAfterSave(ConfigObject savedObject);

        void ShowObjectsAfterDelete(ConfigObject ob);

        void ReloadCADFile();
    }
}
