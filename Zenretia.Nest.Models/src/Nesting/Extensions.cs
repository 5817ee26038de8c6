using System;
using System.Collections.Immutable;
using System.Linq;
using Zenretia.CAD.Models;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Nesting
{
	public static class Extensions
	{
		public static double GetNextAngle(this MkPart place)
		{
			var rotations = place.GetRotations().ToArray();
			var angle = place.Angle;
			var index = Array.IndexOf(rotations, angle);
			if (index != -1)
			{
				if (rotations.Length > 1)
					return rotations[(index + 1) % rotations.Length];
				return angle;
			}
			return rotations.FirstOrDefault();
		}
	}
}
