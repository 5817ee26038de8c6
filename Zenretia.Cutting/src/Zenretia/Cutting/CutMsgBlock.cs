namespace Zenretia.Cutting;

public class CutMsgBlock : CutBlock
{
	public CutMsgBlock(CutCmd m20, CutCmd label)
	{
		Cmds.AddRange(new[]
		{
			m20,
			label
		});
	}

	public override string ToString() => CutDefault.FromEmpty();
	
	public string Label() => Cmds[1].Arg ?? string.Empty;
	
	public void SetLabel(string label) => Cmds[1].Arg = label;
}
