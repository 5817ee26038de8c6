/*
 * Holds one row of measured values for a section: a Size label, paired Delta and absolute values
 * for length, distance, X and Y, the start and end curve radius, and an angle. Each property
 * stores into its own field through SetProperty inherited from NotifyBase, and no property is
 * computed from another. ToString flattens part of the row into one comma-separated line.
 */
namespace Zenretia.CAD.Models
{
    public class CDelta : NotifyBase
    {
        #region Member Variables
        /// <summary>
        /// Starts as an empty string rather than null, so Size and ToString give text until a
        /// caller assigns null explicitly.
        /// </summary>
        private string mSize = string.Empty;
        /// <summary>
        /// Each Delta field is stored beside its absolute counterpart, and nothing in this class
        /// keeps the two consistent.
        /// </summary>
        private double mDeltaLength;
        private double mLength;
        private double mDeltaDistance;
        private double mDistance;
        private double mDeltaX;
        private double mX;
        private double mDeltaY;
        private double mY;
        private double mRadius0;
        private double mRadiusN;
        private double mAngle;
        #endregion

        #region Constructors
        public CDelta() { }
        #endregion

        #region Properties
        public string Size
        {
            // Size is the only reference-typed property, so it is the only one that can become
            // null through its setter.
            get => this.mSize;
            set { this.SetProperty(ref this.mSize, value); }
        }
        public double DeltaLength
        {
            get => this.mDeltaLength;
            set { this.SetProperty(ref this.mDeltaLength, value); }
        }

        public double Length
        {
            get => this.mLength;
            set { this.SetProperty(ref this.mLength, value); }
        }

        public double DeltaDistance
        {
            get => this.mDeltaDistance;
            set { this.SetProperty(ref this.mDeltaDistance, value); }
        }
        public double Distance
        {
            get => this.mDistance;
            set { this.SetProperty(ref this.mDistance, value); }
        }
        public double DeltaX
        {
            get => this.mDeltaX;
            set { this.SetProperty(ref this.mDeltaX, value); }
        }
        public double X
        {
            get => this.mX;
            set { this.SetProperty(ref this.mX, value); }
        }
        public double DeltaY
        {
            get => this.mDeltaY;
            set { this.SetProperty(ref this.mDeltaY, value); }
        }
        public double Y
        {
            get => this.mY;
            set { this.SetProperty(ref this.mY, value); }
        }

        /// <summary>The curve radius at the start of the measured section.</summary>
        public double Radius0
        {
            get => this.mRadius0;
            set { this.SetProperty(ref this.mRadius0, value); }
        }

        /// <summary>The curve radius at the end of the measured section.</summary>
        public double RadiusN
        {
            get => this.mRadiusN;
            set { this.SetProperty(ref this.mRadiusN, value); }
        }

        /// <summary>The angle of the measured section, in degrees.</summary>
        public double Angle
        {
            get => this.mAngle;
            set { this.SetProperty(ref this.mAngle, value); }
        }
        #endregion

        #region Overridden Functions
        public override string ToString()
        {
            // Only Size and the eight Delta and absolute values are written, in field order, with
            // Radius0, RadiusN and Angle left out; a Size of "A" with every number 0 gives "A, 0,
            // 0, 0, 0, 0, 0, 0, 0".
            return $"{this.Size}, {this.DeltaLength}, {this.Length}, {this.DeltaDistance}, {this.Distance}, {this.DeltaX}, {this.X}, {this.DeltaY}, {this.Y}";
        }
        #endregion
    }
}
