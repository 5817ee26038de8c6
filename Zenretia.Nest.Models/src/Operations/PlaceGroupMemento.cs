/*
 * Two undo records each capture one setting of a part, its lock flag or its group ID, keyed by the
 * part's ID; Execute looks the part up through the undo context, restores the saved value and
 * yields the setter's result as the reverse step.
 */
using System.Collections.Generic;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Operations
{
    public class PlaceLockMemento : Memento
    {
        public PlaceLockMemento(MkPart place)
        {
            ID = place.ID;
            IsLocked = place.IsLocked;
        }

        long ID { get; }

        bool IsLocked { get; }

        public override IEnumerable<IMemento> Execute(UndoContext context)
        {
            MkMarker? mark = context.GetMarker();

            // Unlike the group record, the lookup here also passes the context's current marker.
            MkPart instance = (MkPart)context.FindInstance(this.ID, mark);

            var undo = context.SetLocked(instance, this.IsLocked);

            yield return undo;
        }
    }

    public class PlaceGroupMemento : Memento
    {
        public PlaceGroupMemento(MkPart place)
        {
            ID = place.ID;
            GroupID = place.PlaceGroupID;
        }

        long ID { get; }

        long GroupID { get; }

        public override IEnumerable<IMemento> Execute(UndoContext ctx)
        {
            MkPart instance = (MkPart)ctx.FindInstance(this.ID);

            var undo = ctx.SetGroup(instance, this.GroupID);

            // The single yielded value comes from SetGroup, so running it reverses this restore.
            yield return undo;
        }
    }
}
