namespace TelsaLor.Client.BusinessLayer.Model
{
    /// <summary>
    /// The open project: the folder and name of its .telsalor file and the drawing beside it.
    /// </summary>
    public class CadFile
    {
        public string Directory { get; set; }

        public string Name { get; set; }

        public bool HasCADFile { get; set; }

        public string CADFileFullPath { get; set; }
    }
}
