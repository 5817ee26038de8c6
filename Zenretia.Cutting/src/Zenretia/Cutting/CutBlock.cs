using Zenretia.Cutting.Painting;

namespace Zenretia.Cutting;

public abstract class CutBlock : CutItem
{
	private readonly List<CutCmd> _items = [];
	
	public List<CutCmd> Cmds => _items;
	
	public IEnumerable<CutItem> Items => _items;

	public override CutItem[] GetValue() => [.. _items];

	public IEnumerable<CutPoint> GetPoints()
	{
		foreach (var cmd in _items)
		{
			if (cmd.Point() is { } point)
			{
				yield return point;
			}
		}
	}
}
