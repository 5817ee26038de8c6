/*
 * Holds one snap result as a mutable record of eight fields: the object and vertex that were hit,
 * a length, a snap kind, a start flag, a position, a second length and an optional normal. Each
 * field can be reached through two property names that read and write the same storage, so a value
 * set through either name is seen through the other.
 */
using Zenretia.CAD.Models;
using Zenretia.Numerics;

namespace Zenretia.CAD.Picking;

public class CSnap
{
    private CObject? _object;

    private CVertex? _vertex;

    private double _objectLength;

    private SnapType _type;

    private bool _isStart;

    private Vector2d? _position;

    private double _length;

    private Vector2d? _normal;

    public CObject? Object
    {
        get => _object;
        set => _object = value;
    }

    public CVertex? Vertex
    {
        get => _vertex;
        set => _vertex = value;
    }

    public double ObjectLength
    {
        get => _objectLength;
        set => _objectLength = value;
    }

    public SnapType Type
    {
        get => _type;
        set => _type = value;
    }

    public bool IsStart
    {
        get => _isStart;
        set => _isStart = value;
    }

    public Vector2d? Position
    {
        get => _position;
        set => _position = value;
    }

    public double Length
    {
        get => _length;
        set => _length = value;
    }

    public Vector2d? Normal
    {
        get => _normal;
        set => _normal = value;
    }

    // The names the snap data sets and the painter reads.
    public double Thick { get => _objectLength; set => _objectLength = value; }
    public SnapType SnapType { get => _type; set => _type = value; }
    public bool Outer { get => _isStart; set => _isStart = value; }
    public Vector2d? Grading { get => _position; set => _position = value; }
    /// <summary>
    /// Point is read-only and returns the same position as Position and Grading, so it follows any
    /// change made through them.
    /// </summary>
    public Vector2d? Point => _position;
    public double GradingValue { get => _length; set => _length = value; }
    public Vector2d? GradingOrigin { get => _normal; set => _normal = value; }

    public CSnap()
    {
        _object = null;
        _vertex = null;
        _objectLength = 0.0;
        _type = default;
        // A new snap starts with IsStart, and so Outer, set to true, while every other field is
        // null, zero or the default snap type.
        _isStart = true;
        _position = null;
        _length = 0.0;
        _normal = null;
    }

    public override int GetHashCode()
    {
        // The hash mixes all eight fields, so it changes whenever any property is set, under
        // either of its names.
        return HashCode.Combine(_object, _vertex, _objectLength, _type, _isStart, _position, _length, _normal);
    }
}
