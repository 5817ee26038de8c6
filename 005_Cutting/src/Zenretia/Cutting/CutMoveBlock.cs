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
}
