namespace Zenretia.CAD.Models
{
    /// <summary> Represents the drawing option for pieces. </summary>
    public class COption
    {
        private bool picking = false;

        /// <summary> Indicates whether it is not selected necessary even if the piece is selected. </summary>
        public bool IsPicking
        {
            get => picking;
            set => picking = value;
        }

        private bool _withEntities = true;

        /// <summary> Indicates whether it is always drawn regardless of whether the file data is selected. </summary>
        public bool WithEntities
        {
            get => _withEntities;
            set => _withEntities = value;
        }

        private bool _withGrain = true;

        /// <summary> Indicates whether to draw the grain line. </summary>
        public bool WithGrain
        {
            get => _withGrain;
            set => _withGrain = value;
        }

        private bool _withOriginal = true;

        /// <summary> Indicates whether to draw the original line. </summary>
        /// <remarks> The original line is the perimeter of the piece's cut form. </remarks>
        public bool WithOriginal
        {
            get => _withOriginal;
            set => _withOriginal = value;
        }

        /// <summary> Initializes a new instance of COption. </summary>
        public COption()
        {
            IsPicking = false;
        }
    }

}
