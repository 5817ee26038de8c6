/*
 * Memento whose Execute calls Subtract with its own copy of the entity list on the design's
 * Entities and returns an AddEntities memento over that list as its inverse.
 */
using System.Collections.Generic;
using System.Linq;
using Zenretia.CAD.Models;

namespace Zenretia.CAD.Histories
{
	public class RemoveEntities : IMemento
	{
		private readonly CDesign _design;

		public readonly List<CEntity> Entities;

		public RemoveEntities(CDesign design, List<CEntity> entities)
		{
			_design = design;
			Entities = entities.ToList();
		}

		public IMemento Execute()
		{
			_design.Entities.Subtract(Entities);
			return new AddEntities(_design, Entities);
		}
	}
}
