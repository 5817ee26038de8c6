namespace Zenretia.Cutting;

/// <summary>
/// A multi-line command in its short form: the command, which holds its position, and its text line.
/// </summary>
public class CutKK : CutMsgBlock
{
	public CutKK(CutCmd cmd, CutCmd label) : base(cmd, label)
	{
	}
}
