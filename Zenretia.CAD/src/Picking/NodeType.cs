/*
 * Node position choices None, Start and End, valued 0 to 2.
 */
namespace Zenretia.CAD.Picking;

public enum NodeType
{
    None,
    Start,
    End
}
