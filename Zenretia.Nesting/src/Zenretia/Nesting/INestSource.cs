/*
 * Supplies bin shapes by marker ID and part shapes by key; GetPoints and GetBinShape simply
 * delegate to the Create methods.
 */
using Zenretia.Geometrics;

namespace Zenretia.Nesting {
    public interface INestSource {
        NestShape CreateBinShape64(long markerID);

        NestShape CreateShape64(ShapeKey key);

        NestShape GetPoints(ShapeKey key) => CreateShape64(key);

        NestShape GetBinShape(long markerID) => CreateBinShape64(markerID);
    }
}
