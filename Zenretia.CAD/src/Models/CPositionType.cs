/*
 * Position references; None is 0, followed by Vertex, Center, Start and End.
 */
namespace Zenretia.CAD.Models;

public enum CPositionType
{
    None,
    Vertex,
    Center,
    Start,
    End
}
