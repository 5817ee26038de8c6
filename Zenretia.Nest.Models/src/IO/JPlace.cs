using System;

namespace Zenretia.Nest.IO
{
    /// <summary>
    /// Represents serialized version of <see cref="Place"/>
    /// </summary>
    public class JPlace
    {
        private int id;
        private int partId;
        private double angle;
        private double[] offset = Array.Empty<double>();
        private bool locked;
        private int regionIndex;

        /// <summary>
        /// the unique identifier of this place.
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Identifies the geometry hosted by this place.
        /// </summary>
        public int PartId
        {
            get { return partId; }
            set { partId = value; }
        }

        /// <summary>
        /// An angle of this place (in degrees).
        /// </summary>
        public double Angle
        {
            get { return angle; }
            set { angle = value; }
        }

        /// <summary>
        /// An offset representing placement location: [X,Y].
        /// </summary>
        public double[] Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        /// <summary>
        /// When <c>True</c>, this place is a locked one, i.e. cannot be removed or relocated by optimizer.
        /// </summary>
        public bool IsLocked
        {
            get { return locked; }
            set { locked = value; }
        }

        /// <summary>
        /// A zero-based index of place-holding region.
        /// </summary>
        /// <remarks>
        /// This property is used only when there are more than one optimizable region. Otherwise, value of this property 
        /// is ignored.
        /// </remarks>
        public int RegionIndex
        {
            get { return regionIndex; }
            set { regionIndex = value; }
        }
    }
}
