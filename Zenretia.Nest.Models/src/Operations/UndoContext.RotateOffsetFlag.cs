/*
 * Lazily map a sequence of parts to one memento per part, using per-part helpers for capture,
 * rotation, offset and flagging.
 */
using System.Collections.Generic;
using Zenretia.CAD.Models;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Operations;

public partial class UndoContext
{
#region Methods

	private IEnumerable<IMemento> CreatePartMementos(IEnumerable<MkPart> items, int index)
	{
		foreach (MkPart mkPart in items)
		{
			yield return CreatePartMemento(mkPart, index);
		}
	}
	/// <summary>
	/// An iterator, so RotatePart runs only as the result is enumerated, and runs again on each
	/// re-enumeration.
	/// </summary>
	private IEnumerable<IMemento> RotateParts(IEnumerable<MkPart> items, PieceRotation rotation)
	{
		foreach (MkPart mkPart in items)
		{
			yield return RotatePart(mkPart, rotation);
		}
	}
	private IEnumerable<IMemento> OffsetParts(IList<MkPart> items, long offset)
	{
		foreach (MkPart mkPart in items)
		{
			IMemento memento = OffsetPart(mkPart, offset);
			// Unlike the other loops, this one drops null mementos, so fewer results than parts
			// can come back.
			if (memento != null)
			{
				yield return memento;
			}
		}
	}
	private IEnumerable<IMemento> FlagParts(IEnumerable<MkPart> items, bool flag)
	{
		foreach (MkPart mkPart in items)
		{
			yield return FlagPart(mkPart, flag);
		}
	}

	#endregion

}
