/*
 * Takes copies of a layer group's layers other than Edit and RecommendLine when created, and on
 * Dispose calls each copy's Copy with the group's current layer of that type.
 */
namespace Zenretia.CAD.Models
{
    public class CLayerGroupAutoRestore : IDisposable
    {
        private readonly CLayerGroup _group;
        private Dictionary<CLayerType, CLayer> _status = new Dictionary<CLayerType, CLayer>();
        private static CLayerType[] _visibleLayerTypes = { CLayerType.Edit, CLayerType.RecommendLine };

        public CLayerGroupAutoRestore(CLayerGroup group)
        {
            _group = group;
            foreach (var layer in group.Layers.Except(_visibleLayerTypes.Select(_ => group[_])))
            {
                // Add throws if two remaining layers share a Type.
                _status.Add(layer.Type, new CLayer(layer));
            }
        }

        public void Dispose()
        {
            foreach (var item in _status)
            {
                item.Value.Copy(_group[item.Key]);
            }
        }
    }
}
