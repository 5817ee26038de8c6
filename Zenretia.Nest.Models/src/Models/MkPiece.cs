using System.ComponentModel;
using Splat;
using Zenretia.CAD.IO;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Numerics;
using NetTopologySuite.Geometries;

namespace Zenretia.Nest.Models;

public class MkPiece : MkObject
{
    private readonly long _id = Utility.NextInt64ObjectId();

    [Browsable(false)]
    public long ID => _id;

    private readonly MkSize _size;

    public MkSize Size => _size;

    private string _name = string.Empty;

    public string Name
    {
        get => _name;
        set => _name = value;
    }

    private int _quantity = 1;

    public int Quantity
    {
        get => _quantity;
        set => _quantity = value;
    }

    private double _angle;

    public double Angle
    {
        get => _angle;
        set => _angle = value;
    }

    private double _rotation = DataTables.GetDouble(6);

    public double Rotation
    {
        get => _rotation;
        set => _rotation = value;
    }

    private bool _isFlip;

    public bool Flip
    {
        get => _isFlip;
        set => _isFlip = value;
    }

    private MkTexture _texture = new MkTexture();

    public MkTexture Texture
    {
        get => _texture;
        set => _texture = value;
    }

    private MkPieceShape _shape;

    public MkPieceShape Shape
    {
        get => _shape;
        set => _shape = value;
    }

    private readonly List<string> _notes = [];

    public List<string> Notes => _notes;

    public MkPiece(MkSize size, MkPieceShape shape)
    {
        _size = size;
        Shape = shape;
    }

    public required CPiece ZenretiaPiece { get; set; }

    public CPiece CPiece { get => ZenretiaPiece; set => ZenretiaPiece = value; }

    /// <summary>How much larger than the sample size's piece this one is (area ratio).</summary>
    public double GradeFactor { get; set; }

    public int AllowedRotations { get; set; }

    public bool MirrorPermitted { get; set; }

    public override string ToString()
    {
        return $"{_size} {_name}";
    }

    internal Matrix3x2d BuildTransform(bool isFlip, double rotation, double angle)
    {
        var rotationBeforeTheta = isFlip ? Matrix3x2d.CreateScale(-1, 1) : Matrix3x2d.Identity;
        var whiteboardRotate = Matrix3x2d.CreateRotation(Utility.Rad(angle)) * rotationBeforeTheta;

        var outputVector2ds = Shape.Surface.Polygon.Shell.Coordinates.SkipLast(1)
            .Select(a => a.ToVector2d()).ToList();

        //transform to convert original shape to new shape
        for (var i = 0; i < outputVector2ds.Count; i++)
            outputVector2ds[i] *= whiteboardRotate;

        //calculating move matrix
        var bounds = outputVector2ds.GetBounds();
        var moveMatrix = Matrix3x2d.CreateTranslation(-bounds.MinPoint.X, -bounds.MinPoint.Y);

        return whiteboardRotate * moveMatrix;
    }
}
