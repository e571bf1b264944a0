/*
 * Describes one layer of the open drawing by name and visibility. The static method fetches all
 * layers through ServiceBusiness.Instance, and ToString returns the name so list controls display
 * it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelsaLor.Client.BusinessLayer.Service;

namespace TelsaLor.Client.BusinessLayer.ModelCAD
{
    public class AutoCadLayer
    {
        public string Name { get; set; }

        public bool IsVisible { get; set; }

        /// <summary>
        /// The layers of the open drawing.
        /// </summary>
        public static async Task<IEnumerable<AutoCadLayer>> GetAllLayersAsync()
        {
            return await ServiceBusiness.Instance.CADGetAllLayersAsync();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
