/*
 * Carries the object newly selected in the CAD software to selection-changed handlers; it is set
 * once in the constructor.
 */
using System;
using TelsaLor.Client.BusinessLayer.ModelCAD;

namespace TelsaLor.Client.BusinessLayer.Model.Events
{
    public class EventSelectionChangedCADSoftwareArgs : EventArgs
    {
        public AutoCadObject Object { get; }

        public EventSelectionChangedCADSoftwareArgs(AutoCadObject ob)
        {
            Object = ob;
        }
    }
}
