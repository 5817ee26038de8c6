/*
 * Declares an empty model class with no fields, properties or methods.
 */
namespace Zenretia.CAD.Models
{
    public class CDimension
    {
    }
}
