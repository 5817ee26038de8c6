using System.Collections.Generic;
using Zenretia.CAD.Models;

namespace Zenretia.CAD.Histories
{
    public class SwapEntities : IMemento
    {
        private readonly CDesign _design;

        public readonly List<CEntity> OldEntities;
        public readonly List<CEntity> NewEntities;

        public SwapEntities(CDesign design, List<CEntity> oldEntities, List<CEntity> newEntities)
        {
            _design = design;
            // Copies the caller's list, so later edits to that list leave this step unchanged.
            OldEntities = [.. oldEntities];
            NewEntities = [.. newEntities];
        }

        public IMemento Execute()
        {
            _design.Entities.Replace(OldEntities, NewEntities);
            return new SwapEntities(_design, NewEntities, OldEntities);
        }
    }

    public class CompositeMemento : IMemento
    {
        /// <summary>
        /// Child mementos of this composite.
        /// </summary>
        private readonly IReadOnlyList<IMemento> _children;

        /// <summary>
        /// Children mementos of this composite.
        /// </summary>
        /// <param name="children">The children mementos to wrap in this instance.</param>
        public CompositeMemento(IReadOnlyList<IMemento> children) => _children = children;

        /// <summary>
        /// The count of mementos in this composite.
        /// </summary>
        public int Count => _children.Count;

        /// <inheritdoc/>
        public IMemento Execute()
        {
            //create an array of inverse mementos
            var inverseMementos = new IMemento[_children.Count];
            // enumerates last in first order
            for (int i = _children.Count - 1; i >= 0; i--)
            {
                // With three children, child 2 runs first and its inverse goes to slot 0, and
                // child 0's to slot 2. The returned composite also runs last to first, so it
                // undoes child 0 first.
                inverseMementos[_children.Count - 1 - i] = _children[i].Execute();
            }
            // An empty composite returns another empty composite.
            return new CompositeMemento(inverseMementos);
        }
    }
}
