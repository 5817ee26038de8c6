namespace Zenretia.Cutting;

public class CutDrillBlock : CutBlock
{
	public string Code() => Cmds[0].Type;
	
	public override string ToString() => CutDefault.FromEmpty()
		.CutAppend(Code());
	
	public CutCmd XY() => Cmds[0];
	
	public CutDrillBlock(CutCmd m43)
	{
		Cmds.Add(m43);
	}
}
