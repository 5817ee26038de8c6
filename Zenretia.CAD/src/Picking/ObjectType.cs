/*
 * Kinds of picked object, from Bitmap to Point; None is 0.
 */
namespace Zenretia.CAD.Picking;

public enum ObjectType
{
    None,
    Bitmap,
    Piece,
    Entity,
    Section,
    Segment,
    Point
}
