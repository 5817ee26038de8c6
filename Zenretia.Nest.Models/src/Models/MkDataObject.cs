using Zenretia.Numerics;

namespace Zenretia.Nest.Models
{
	public class MkDataObject
	{
		public string? TypeName { get; set; }
		public long ObjectID { get; set; }
		public IReadOnlyList<long>? ObjectIDs { get; set; }
		public Vector2d? StartPosition { get; set; }

		public MkDataObject(MkPart part) : this(part, [part]) { }

		public MkDataObject(MkPart lead, IReadOnlyList<MkPart> parts)
		{
			TypeName = typeof(MkPart).Name;
			ObjectID = lead.Id;

			var ids = new List<long> { lead.Id };
			ids.AddRange(parts.Where(p => p != lead).Select(p => p.Id));
			ObjectIDs = ids;
		}

		public static MkDataObject ForPlace(MkPart place, Vector2d? startPosition)
		{
			var o = new MkDataObject(place);
			o.TypeName = typeof(MkPlace).Name;
			o.StartPosition = startPosition;
			return o;
		}
	}
}
