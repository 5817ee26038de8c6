using Zenretia.Geometrics;

namespace Zenretia.Nesting {
    public interface INestSource {
        NestShape CreateBinShape64(long markerID);

        NestShape CreateShape64(ShapeKey key);
    }
}
