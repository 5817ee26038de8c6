/*
 * Holds the values of one piece that are shown read-only under one category, for batch printing
 * and for a table: name, quantity, rotation, flip, tilt, fold, scaling, material and several text
 * fields. ExpandableObjectConverter lets an instance expand as a nested property, and the Display
 * orders set the sequence of the entries. The block constructor reads most batch-print values and
 * the material name from the XData of a DXF block record under the XDataApp.ID application, with a
 * fallback for each missing or unreadable value. Clone gives a copy whose material is a separate
 * object.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Zenretia.Dxf;

namespace Zenretia.CAD.Models
{
    /// <summary> Represents one data for each piece. </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CPieceData : NotifyBase
    {
        #region Properties
        #region Properites for Batch Print
        /// <summary>
        /// The name of the block that defines this pieceddata.
        /// </summary>
        [Category("Piece System Text")]
        [Display(Name = "Piece Name", Order = 100)]
        [Editable(false)]
        public string PieceName
        {
            get => _pieceName;
            set => SetProperty(ref _pieceName, value);
        }
        private string _pieceName = string.Empty;

        /// <summary> Represents the quantity. </summary>
        [Category("Piece System Text")]
        [Display(Order = 101)]
        [Editable(false)]
        public int Quantity
        {
            get => _quantity;
            set => SetProperty(ref _quantity, value);
        }
        /// <summary>
        /// Starts at 1, so a piece made with the parameterless constructor counts once.
        /// </summary>
        private int _quantity = 1;

        /// <summary> Represents the rotation of the piece. </summary>
        [Category("Piece System Text")]
        [Display(Order = 102)]
        [Editable(false)]
        public PieceRotation Rotation
        {
            get => _rotation;
            set => SetProperty(ref _rotation, value);
        }
        /// <summary>
        /// Holds the enum's default value until a parsed rotation is assigned.
        /// </summary>
        private PieceRotation _rotation;

        [Category("Piece System Text")]
        [Display(Order = 103)]
        [Editable(false)]
        public bool Flip
        {
            get => _flip;
            set => SetProperty(ref _flip, value);
        }
        private bool _flip;

        [Category("Piece System Text")]
        [Display(Order = 104)]
        [Editable(false)]
        public string Tilt
        {
            get => _tilt;
            set => SetProperty(ref _tilt, value);
        }
        private string _tilt = string.Empty;

        /// <summary> Represents whether to fold the piece. </summary>
        [Category("Piece System Text")]
        [Display(Order = 105)]
        [Editable(false)]
        public bool Fold
        {
            get => _fold;
            set => SetProperty(ref _fold, value);
        }
        private bool _fold;

        /// <summary> Represents whether the piece is cut enlarged to its size on the material. </summary>
        [Category("Piece System Text")]
        [Display(Order = 105)]
        [Editable(false)]
        public bool ScaleToMaterial
        {
            get => _scaleToMaterial;
            set => SetProperty(ref _scaleToMaterial, value);
        }
        /// <summary>
        /// The block constructor never sets this, so it stays false unless assigned later.
        /// </summary>
        private bool _scaleToMaterial;
        #endregion Properites for Batch Print

        #region Properties for Table
        [Category("Piece System Text")]
        [Display(Order = 106)]
        [Editable(false)]
        public CMaterial? Material
        {
            get => _material;
            set => SetProperty(ref _material, value);
        }
        /// <summary>
        /// Null means the piece has no material; the block constructor leaves it null when the
        /// material XData is blank.
        /// </summary>
        private CMaterial? _material;

        [Category("Piece System Text")]
        [Display(Order = 107)]
        [Editable(false)]
        public string Category
        {
            get => _category;
            set => SetProperty(ref _category, value);
        }
        private string _category = string.Empty;

        [Category("Piece System Text")]
        [Display(Name = "SIze List", Order = 108)]
        [Editable(false)]
        public string SizeList
        {
            get => _sizeList;
            set => SetProperty(ref _sizeList, value);
        }
        private string _sizeList = string.Empty;

        [Category("Piece System Text")]
        [Display(Name = "Sample Size", Order = 109)]
        [Editable(false)]
        public string SampleSize
        {
            get => _sampleSize;
            set => SetProperty(ref _sampleSize, value);
        }
        private string _sampleSize = string.Empty;

        /// <summary> Represents the drawing size. </summary>
        [Category("Piece System Text")]
        [Display(Order = 110)]
        [Editable(false)]
        public string Size
        {
            get => _size;
            set => SetProperty(ref _size, value);
        }
        private string _size = string.Empty;

        [Category("Piece System Text")]
        [Display(Order = 111)]
        [Editable(false)]
        public bool Exclude
        {
            get => _exclude;
            set => SetProperty(ref _exclude, value);
        }
        private bool _exclude;

        [Category("Piece System Text")]
        [Display(Order = 112)]
        [Editable(false)]
        public string Annotation
        {
            get => _annotation;
            set => SetProperty(ref _annotation, value);
        }
        private string _annotation = string.Empty;
        #endregion Properties for Table
        #endregion Properties

        #region Constructors
        /// <summary> 
        /// Initialzies a new instance of CPieceData. 
        /// </summary>
        public CPieceData()
        {
        }

        /// <summary> 
        /// Initialzies a new instance of CPieceData. 
        /// </summary>
        /// <param name="block">
        /// An instance of <see cref="DxfBlock"/> that defines the pieces.
        /// </param>
        public CPieceData(DxfBlock block)
        {
            // A value of 0, whether stored or returned for missing data, becomes 1; for example 0
            // gives Quantity 1 and 3 gives 3, while negative values are kept.
            var quantity = block.Record.GetXData(XDataApp.ID, (int)PieceXD.Quantity).GetAsInt();
            Quantity = quantity != 0 ? quantity : 1;
            var printName = block.Record.GetXData(XDataApp.ID, (int)PieceXD.PrintName).GetAsString();
            // A print name that is empty or only whitespace falls back to the block record's own
            // name.
            PieceName = !string.IsNullOrWhiteSpace(printName) ? printName : block.Record.Name;
            // The rotation is read from the BatchPrint entry; Enum.TryParse also accepts numeric
            // text, including numbers not named in PieceRotation, and on failure Rotation keeps
            // its default.
            if (Enum.TryParse(block.Record.GetXData(XDataApp.ID, (int)PieceXD.BatchPrint).GetAsString(), out PieceRotation rotation))
            {
                Rotation = rotation;
            }
            // bool.TryParse accepts only text such as "True" or "false" in any letter case; other
            // text leaves Flip false.
            if (bool.TryParse(block.Record.GetXData(XDataApp.ID, (int)PieceXD.Flip).GetAsString(), out bool flip))
            {
                Flip = flip;
            }
            // Tilt takes the stored text as it is, with no parsing or fallback.
            Tilt = block.Record.GetXData(XDataApp.ID, (int)PieceXD.Tilt).GetAsString();
            Fold = block.Record.GetXData(XDataApp.ID, (int)PieceXD.FoldActivationFlag).GetAsBool();

            // The material XData is read twice, once for the test and once for the name; the new
            // material gets only a Name, so its ColorNo is 0. Category, SizeList, SampleSize,
            // Size, Exclude, Annotation and ScaleToMaterial are not read from the block and keep
            // their defaults.
            if (!string.IsNullOrWhiteSpace(block.Record.GetXData(XDataApp.ID, (int)PieceXD.Material).GetAsString()))
            {
                Material = new CMaterial()
                {
                    Name = block.Record.GetXData(XDataApp.ID, (int)PieceXD.Material).GetAsString(),
                };
            }
        }
        /// <summary> Converts the current Instance to a new instance of CPieceData. </summary>
        /// <returns> A new instance of CPieceData. </returns>
        public CPieceData Clone()
        {
            // Copies all fourteen properties; strings and values are assigned directly, and
            // Material is cloned so changing the copy's material leaves this one unchanged, with
            // null staying null.
            return new CPieceData()
            {
                PieceName = PieceName,
                Quantity = Quantity,
                Rotation = Rotation,
                Flip = Flip,
                Tilt = Tilt,
                Fold = Fold,
                ScaleToMaterial = ScaleToMaterial,
                Material = Material?.Clone(),
                Category = Category, 
                SizeList = SizeList,
                SampleSize = SampleSize,
                Size = Size,
                Exclude = Exclude,
                Annotation = Annotation,
            };
        }
        #endregion Constructors
    }
}
