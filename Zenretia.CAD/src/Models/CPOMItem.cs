/*
 * Holds one measurement: a type, a numeric value, geometry in points, edges and extracted paths,
 * and a constraint type, with the name and description derived from the type on each read.
 * Geometry is exposed to Skia only as a straight segment.
 */
using System.Collections.Generic;
using System.ComponentModel;
using SkiaSharp;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public class CPOMItem
    {
        private POMDataType type;
        private double value;
        public POMDataType Type { get => type; set => type = value; }
        public string Name { get => Type.ToString(); }
        public string Description { get => Type.GetDisplayString(); }
        public double Value { get => value; set => this.value = value; }
        /// <summary>
        /// Starts empty, so reads never see null unless a caller assigns null through the setter.
        /// </summary>
        private List<Vector2d> points = [];
        public List<Vector2d> Points { get => points; set => points = value; }
        private List<CEdge> edges = [];
        public List<CEdge> Edges { get => edges; set => edges = value; }
        private List<CPath> extractPaths = [];
        public List<CPath> ExtractPaths { get => extractPaths; set => extractPaths = value; }
        public CPOMItem(POMDataType type, double value)
        {
            this.Type = type;
            this.Value = value;
        }

        /// <summary>
        /// Hidden from property grids; each read builds a new path from the current points.
        /// </summary>
        [Browsable(false)]
        public SKPath? SKPath
        {
            get
            {
                // Only an exactly two-point list yields a path, so the loop draws one line; any
                // other count returns null.
                if (Points.Count == 2)
                {
                    using SKPathBuilder path = new();
                    path.MoveTo(Points[0].ToSKPoint());
                    for (int i = 1; i < Points.Count; i++)
                    {
                        path.LineTo(Points[i].ToSKPoint());
                    }
                    return path.Detach();
                }
                return null;
            }
        }

        public override string ToString()
        {
            // Interpolation formats Value with the current culture.
            return $"{this.Name}={this.Value}";
        }

        /// <summary>How the measure is constrained when applied (ArcOffsetRule).</summary>
        public POMConstraintType ConstraintType { get; set; }
    }
}
