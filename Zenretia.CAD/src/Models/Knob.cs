using Zenretia.Geometrics;
using Zenretia.Numerics;


namespace Zenretia.CAD.Models
{
    public class Knob
    {
        private CEdge _edge;
        private Vector2d _position;

        public CEdge Edge 
        { 
            get => _edge; 
            
            internal set
            {
                // The old edge refreshes before it is detached and the new one after it is
                // attached, so both redraw; reassigning the same edge does nothing.
                if (_edge != value)
                {
                    _edge?.Update();
                    _edge = value;
                    _edge?.Update();
                }
            }
        }

        public Vector2d Position
        {
            get => _position;
            set
            {
                if (_position != value)
                {
                    _position = value;
                    UpdateHandles();
                }
            }
        }

        /// <summary>The edge the knob shapes, under the name the path code sets it by.</summary>
        public CEdge EndEdge { get => Edge; internal set => Edge = value; }

        public Knob()
        {
        }

        public Knob(Vector2d p)
        {
            // Goes through the setter, but no edge is attached yet, so nothing refreshes.
            Position = p;
        }

        void UpdateHandles()
        {
            var e = Edge;
            if (e != null)
            {
                _ = e.Update();
            }
        }

        /// <summary>
        /// The knob as an offset from the vertex of its edge that it belongs to.
        /// </summary>
        public Vector2d OffsetFromSegment
        {
            get => Position - Anchor;
            set => Position = Anchor + value;
        }

        private Vector2d Anchor => (ReferenceEquals(Edge?.PrevKnob, this) ? Edge.PrevVertex : Edge?.NextVertex)?.Position ?? Vector2d.Zero;
    }
}
