using System;
using System.Collections.Generic;
using System.Linq;
using Topten.RichTextKit;
using Zenretia.Geometrics;
using Zenretia.Nesting;
using Zenretia.Numerics;

namespace Zenretia.Nest.Models
{
    public class PartCardItem
    {
        public PartCardItem(IEnumerable<MkPart> parts)
        {
            var arr = parts.ToArray();
            if (arr.Length == 0)
                throw new ArgumentException(nameof(parts));
            var part = arr.FirstOrDefault(x => SizeValidator.IsColorEntity(x.SourceEntity)) ?? arr.First();
            SizeItems = arr;
            Part = part;
        }
        public PartCardItem(MkPart part)
        {
            Part = part;
            SizeItems = Array.Empty<MkPart>();
        }
        public int Index { get; set; }
        public int Row { get; set; }
        public int Column { get; set; }
        public double X => Column * Width;
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double MiniatureHeight { get; set; }
        public double SizeItemHeight { get; set; }
        public BoundsD Bounds => BoundsD.Rect(X, Y, Width, Height);
        public BoundsD MiniatureBounds => BoundsD.Rect(X, Y, Width, MiniatureHeight);
        public MkPart Part { get; }
        public MkPart[] SizeItems { get; }
        static IStyle LabelStyle { get; } = new Style { FontSize = DataTables.GetFloat(2) };
        TextBlock? labelBlock;
        public TextBlock LabelBlock => labelBlock ??= CreateLabelBlock();
        TextBlock CreateLabelBlock()
        {
            var block = new TextBlock();
            block.AddText(Part.MkLabel, LabelStyle);
            block.MaxWidth = (float)(Width - 16);
            return block;
        }
        public BoundsD GetSizeItemBounds(int index) => BoundsD.Rect(X, Y + MiniatureHeight + index * SizeItemHeight, Width, SizeItemHeight);
        public MkPart? HitTestSizeItem(Vector2d pos)
        {
            if (pos.Y < Bounds.Top) return null;
            var i = (int)Math.Floor((pos.Y - Y - MiniatureHeight) / SizeItemHeight);
            if (i < 0)
                return null;
            if (i > SizeItems.Length - 1)
                return null;
            return SizeItems[i];
        }
        public int SelectAll()
        {
            var result = 0;
            foreach (var part in SizeItems)
            {
                if (!part.IsUnused())
                {
                    part.IsSelected = true;
                    result++;
                }
            }
            return result;
        }
        public int UnselectAll()
        {
            var result = 0;
            foreach (var part in SizeItems)
            {
                if (!part.IsUnused())
                {
                    part.IsSelected = false;
                    result++;
                }
            }
            return result;
        }
        public int OrderQuantity => SumOfQuantity();
        public int PlaceCount => SumOfPlaces();

        public int SumOfPlaces()
        {
            return SizeItems.Sum(x => x.Places);
        }
        public int SumOfQuantity()
        {
            return SizeItems.Sum(x => x.Quantity);
        }
    }
}
