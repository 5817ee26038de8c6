/*
 * Bit flags for point kinds: three plain kinds (Turn 1, Control 2, Handle 4) and three grading
 * kinds (8, 16, 32). The composite names act as filters tested with a bitwise AND.
 */
namespace Zenretia.CAD.Picking;

[Flags]
public enum PointType
{
    None,
    Turn = 1,
    Control = 2,
    Handle = 4,
    GradingTurn = 8,
    GradingControl = 16,
    GradingHandle = 32,
    Vertex = Turn | Control,
    VertexHandle = Turn | Control | Handle,
    GradingVertex = GradingTurn | GradingControl,
    /// <summary>
    /// AllTurn is 1|8|16 = 25, so it also matches GradingControl points.
    /// </summary>
    AllTurn = Turn | GradingTurn | GradingControl,
    AllControl = Control | GradingTurn | GradingControl,
    AllVertex = Turn | Control | GradingTurn | GradingControl,
    AllHandel = Handle | GradingHandle,
    /// <summary>
    /// AllGrading is 8|16|32 = 56; (value &amp; AllGrading) != 0 matches any grading kind.
    /// </summary>
    AllGrading = GradingTurn | GradingControl | GradingHandle, //放码是整组所以不包含Turn
    AllGradingTrun = Turn | GradingTurn | GradingControl | GradingHandle | Handle,
    AllGradingControl = Control | GradingTurn | GradingControl | GradingHandle,
    All = Turn | Control | Handle | GradingTurn | GradingControl | GradingHandle
}
