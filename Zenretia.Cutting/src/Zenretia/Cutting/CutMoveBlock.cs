namespace Zenretia.Cutting;

public class CutMoveBlock : CutBlock
{
	public CutMoveBlock(IEnumerable<CutCmd> cmds)
	{
		Cmds.AddRange(cmds);
	}
	
	public override string ToString() => CutDefault.FromEmpty();

	public bool HasXY() => Cmds.Any(x => x.HasXY());

	public int CountXY() => Cmds.Count(x => x.HasXY());

	public int Count => Cmds.Count;

	/// <summary>
	/// Whether the moves end at a position, where what follows starts.
	/// </summary>
	public bool IsCmdEnd() => Cmds.Count > 0 && Cmds[^1].HasXY();
}
