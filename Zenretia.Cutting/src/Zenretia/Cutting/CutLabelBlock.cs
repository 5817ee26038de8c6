namespace Zenretia.Cutting;

public class CutLabelBlock : CutBlock
{
	public CutCmd FindSingleLabel() => Cmds.Single(x => x.Type == CutDefault.VK21Char);
	
	public override string ToString() => CutDefault.FromEmpty();
	
	public CutCmd Arg() => Cmds[^1];
	
	public string GetText() => Cmds[^1].Arg ?? string.Empty;
	
	public CutLabelBlock(CutCmd m31, CutCmd xy, CutCmd label)
	{
		Cmds.AddRange(new[]
		{
			m31,
			xy,
			label
		});
	}

	public CutLabelBlock(CutCmd label)
	{
		Cmds.Add(label);
	}

	public CutLabelBlock(CutCmd m31, CutCmd label)
	{
		Cmds.AddRange(new []
		{
			m31,
			label
		});
	}
}
