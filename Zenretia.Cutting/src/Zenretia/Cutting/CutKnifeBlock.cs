namespace Zenretia.Cutting;

public class CutKnifeBlock : CutBlock
{
	internal static int RemapCode(int code) => code switch
	{
		104 => -29,
		109 => -27,
		111 => -31,
		_ => -1
	};
	
	public CutKnifeBlock(IEnumerable<CutCmd> cmds)
	{
		Cmds.AddRange(cmds);
	}
	
	public override string ToString() => CutDefault.FromEmpty();
}
