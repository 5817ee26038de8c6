/*
 * Snapshots a part's ID, marker, quantity, angle, rotation, buffer and selection when built.
 * Executing it writes the angle, rotation, quantity, buffer and selection back onto the part with
 * that ID in the context's destination, and passes on the redo steps the change yields.
 */
using System;
using System.Collections.Generic;

namespace Zenretia.Nest.Operations
{
	using Models;
	using CAD.Models;

	public class PartMemento : Memento
	{
		readonly MkMarker marker;

		readonly Int64 partID;

		readonly Int32 quantity;

		readonly Double angle;

		readonly PieceRotation pieceRotation;

		readonly Double buffer;

		readonly Boolean isSelected;

		public MkMarker Marker => marker;

		public Int64 PartID => partID;

		public Int32 Quantity => quantity;

		public Double Angle => angle;

		public PieceRotation Rotation => pieceRotation;

		public Double Buffer => buffer;

		public Boolean IsSelected => isSelected;

		public PartMemento(MkPart part)
		{
			this.marker = part.Marker();
			this.partID = part.PartID();
			this.quantity = part.Quantity();
			this.angle = part.Angle();
			this.pieceRotation = part.Rotation();
			this.buffer = part.Buffer();
			this.isSelected = part.IsSelected();
		}

		/// <summary>
		/// Runs lazily: the part lookup and the change happen only when the caller enumerates, so
		/// the part is found in the destination as it stands then.
		/// </summary>
		public override IEnumerable<IMemento> Execute(UndoContext ctx)
		{
			using IEnumerator<IMemento> redoer =
				ctx.Destination
				.Part
				.Change(ctx.Destination.Global.FindPart(this.PartID), this.Angle, this.Rotation, this.Quantity, this.Buffer, isSelected: this.IsSelected)
				.GetEnumerator();

			while (redoer.MoveNext())
				yield return redoer.Current;
		}
	}
}
