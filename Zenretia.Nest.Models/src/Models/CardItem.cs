using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Geometrics;
using Zenretia.Numerics;
using Topten.RichTextKit;

namespace Zenretia.Nest.Models
{
    public class CardItem
    {
        /// <summary>Inset of the miniature inside its card (px), as the painter insets a card's drawing.</summary>
        public const int MiniatureMargin = 4;
        /// <summary>Gap between the card's edge or a size row's bottom and its text (px).</summary>
        public const int TextMargin = 3;
        /// <summary>Inset of a size row's colour box and quantity text (px).</summary>
        public const int PartMargin = 2;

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

        public CardItem(IEnumerable<MkPart> parts)
        {
            var array = parts.ToArray();
            if (array.Length == 0)
                throw new ArgumentException(nameof(parts));

            var mainPart = array.FirstOrDefault(item => item.IsWhole == true) ?? array.First();

            SizeItems = array;
            Part = mainPart;
        }

        public CardItem(MkPart part)
        {
            Part = part;
            SizeItems = Array.Empty<MkPart>();
        }

        private static readonly IStyle labelStyle;
        static CardItem()
        {
            labelStyle = new Style { FontSize = 12 };
        }
        private TextBlock labelBlock;

        public TextBlock LabelBlock => labelBlock ??= CreateLabelBlock();

        private TextBlock CreateLabelBlock()
        {
            var block = new TextBlock();
            block.AddText($"{Part.Index}", labelStyle);
            block.MaxWidth = (float)(Width - 3);
            return block;
        }

        public BoundsD GetSizeItemBounds(int index)
        {
            return BoundsD.Rect(X, Y + MiniatureHeight + index * SizeItemHeight,
                Width, SizeItemHeight);
        }
        public MkPart HitTestSizeItem(Vector2d pos)
        {
            if (pos.Y < Bounds.Top) return null;
            var i = (int)((pos.Y - Y - MiniatureHeight) / SizeItemHeight);
            if (i < 0) return null;
            if (i > SizeItems.Length - 1) return null;
            return SizeItems[i];
        }
        public int SelectAll()
        {
            int count = 0;
            for (int i = 0; i < SizeItems.Length; i++)
            {
                var part = SizeItems[i];
                if (!part.IsWhole)
                {
                    part.IsSelected = true;
                    count++;
                }
            }
            return count;
        }
        public int UnselectAll()
        {
            int count = 0;
            for (int i = 0; i < SizeItems.Length; i++)
            {
                var part = SizeItems[i];
                if (!part.IsWhole)
                {
                    part.IsSelected = false;
                    count++;
                }
            }
            return count;
        }

        public IEnumerable<MkPart> Parts => SizeItems.Length > 0 ? SizeItems : [Part];
        public int PlaceCount => SumOfPlaces();

        public int SumOfPlaces() => SizeItems.Sum(a => a.QuantityPerBin);
        public int SumOfQuantity() => SizeItems.Sum(a => a.Quantity);
    }
}
