using Zenretia.Numerics;

namespace Zenretia.Cutting.Playing;

/// <summary>
/// Describes the result of playing one command with state transition:
/// position of the knife after command, knife state after command,
/// distance traveled during command, and total distance traveled.
/// </summary>
public class CutFrame
{
    private static readonly CutFrame start = new(new CutPoint(0, 0), false);

    private readonly CutPoint end;
    private readonly bool isKnifeDown;
    private readonly double length;
    private readonly double lengthSum;
    private readonly CutPoint from;
    private readonly bool isStart;

    public static CutFrame Start { get => start; }
    public CutPoint End { get => end; }
    public bool IsKnifeDown { get => isKnifeDown; }
    public double Length { get => length; }
    public double LengthSum { get => lengthSum; }

    /// <summary>
    /// The distance traveled before the command.
    /// </summary>
    public double Left { get => lengthSum - length; }

    /// <summary>
    /// Position of the knife before the command.
    /// </summary>
    public CutPoint From() => from;

    /// <summary>
    /// Whether the knife goes down in this command after it was up: a cut starts.
    /// </summary>
    public bool IsStart() => isStart;

    private CutFrame(CutPoint end, bool isKnifeDown)
    {
        this.end = end;
        this.isKnifeDown = isKnifeDown;
    }

    public CutFrame(CutPoint end, bool isKnifeDown, CutFrame last)
    {
        Vector2d trip = end.ToVec2d() - last.End.ToVec2d();
        double length = trip.Length;
        this.end = end;
        this.isKnifeDown = isKnifeDown;
        this.length = length;
        this.lengthSum = length + last.LengthSum;
        this.from = last.End;
        this.isStart = isKnifeDown && !last.IsKnifeDown;
    }

    public override string ToString()
    {
        return $"<cut_frame {Length:#,0.#}\\{LengthSum:#,0.#} x{IsKnifeDown}";
    }
}
