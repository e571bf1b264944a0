/*
 * Reads and writes line type files on worker threads, pairing the file lines with the path in a
 * LineTypesFile.
 */
using TelsaLor.Client.BusinessLayer.Helpers;
using TelsaLor.Client.BusinessLayer.ModelCAD.LineTypes;
using System.IO;
using System.Threading.Tasks;

namespace TelsaLor.Client.BusinessLayer.Business
{
  public static class BllLineManager
  {
    /// <summary>
    /// Creates or overwrites the file at path with two default lines and returns them wrapped,
    /// without reading anything back.
    /// </summary>
    public static Task<LineTypesFile> LoadNewLinFileAsync(string path)
    {
      return Task.Run(() =>
      {
        File.Create(path).Close();
        var defaultLines = new string[] { "*ExampleLine, ExampleLine", "A,.5,0" };
        File.WriteAllLines(path, defaultLines);
        return new LineTypesFile(defaultLines, path);
      });
    }

    public static Task<LineTypesFile> LoadLinFileAsync(string path)
    {
      return Task.Run(() =>
      {
        return new LineTypesFile(File.ReadAllLines(path), path);
      });
    }

    public static Task<LineTypesFile> SaveFileAsync(LineTypesFile file)
    {
      return Task.Run(() =>
      {
        // Writes the serialized lines over the whole file, then returns the same object it was
        // given.
        File.WriteAllLines(file.Path, LineTypesFileHelper.Serialize(file));
        return file;
      });
    }
  }
}
