/*
 * Minimal contract for anything that exposes a settable name.
 */
namespace TelsaLor.Metadata.Interfaces
{
    public interface IConfig
    {
        string Name { get; set; }
    }
}
