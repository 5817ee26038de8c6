using Zenretia.Geometrics;

namespace Zenretia.CAD.Models
{
    public partial class CPath : CCurve, IDirectionObject
    {
    }
}
