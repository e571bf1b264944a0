using System;
using TelsaLor.Client.DataLayer.Model;

namespace TelsaLor.Client.BusinessLayer.Interfaces
{
    /// <summary>
    /// The configuration made from the entity picked in the drawing view.
    /// </summary>
    public class ObjectSelectionEventArgs : EventArgs
    {
        public ConfigObject SelectedObject { get; }

        public ObjectSelectionEventArgs(ConfigObject selectedObject)
        {
            SelectedObject = selectedObject;
        }
    }
}
