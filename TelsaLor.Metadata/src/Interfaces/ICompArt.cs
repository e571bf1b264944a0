/*
 * Article details shared by budget articles: name, description, unit type and price.
 */
namespace TelsaLor.Metadata.Interfaces
{
    public interface ICompArt
    {
        string Name { get; set; }
        string Description { get; set; }
        string UnityType { get; set; }
        decimal Price { get; set; }
    }
}
