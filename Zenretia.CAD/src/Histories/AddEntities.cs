/*
 * Memento whose Execute calls Union with its own copy of the entity list on the design's Entities
 * and returns a RemoveEntities memento over that list as its inverse.
 */
using System.Collections.Generic;
using System.Linq;
using Zenretia.CAD.Models;

namespace Zenretia.CAD.Histories
{
	public class AddEntities : IMemento
	{
		private readonly CDesign _design;

		public readonly List<CEntity> Entities;

		public AddEntities(CDesign design, List<CEntity> entities)
		{
			_design = design;
			Entities = entities.ToList();
		}

		public IMemento Execute()
		{
			_design.Entities.Union(Entities);
			return new RemoveEntities(_design, Entities);
		}
	}
}
