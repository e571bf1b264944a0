using WW.Cad.Drawing;
using System.Data.Entity;

using TelsaLor.Client.DataLayer;
using TelsaLor.Client.BusinessLayer.Exceptions;
using System.Data;
using TelsaLor.Client.DataLayer.Context;
using System.IO;
using TelsaLor.Client.DataLayer.Model;
using EntityState = System.Data.Entity.EntityState;
using TelsaLor.Metadata.Helpers;
using System.Windows.Forms;

namespace TelsaLor.Client.BusinessLayer.Business
{
	/// <summary>
	///   Manipulação da entidade principal do TelsaLor
	/// </summary>
	public static class BllTelsaLorFile
	{
		/// <summary>
		///   Extensão do arquivo do TelsaLor
		/// </summary>
		public const string EXTENSION_TELSALOR = ".telsalor";

		/// <summary>
		///   Extensão do arquivo do DWG
		/// </summary>
		public const string EXTENSION_DWG = ".dwg";

		/// <summary>
		///   Extensão do arquivo do DXF
		/// </summary>
		public const string EXTENSION_DXF = ".dxf";

		/// <summary>
		///   Nome do arquivo base sendo processado no momento
		/// </summary>
		public const string DEFAULT_FILE = "TelsaLor.original";

        internal static void CreateFile(
           
            string fileTelsaLor)
		{
            File.Copy(DEFAULT_FILE, fileTelsaLor);
		}
	}
}
