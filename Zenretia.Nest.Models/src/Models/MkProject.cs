using System.Collections.ObjectModel;
using ReactiveUI;
using SkiaSharp;
using Zenretia.CAD.Models;
using Zenretia.Nesting;

namespace Zenretia.Nest.Models;

public partial class MkProject : ReactiveObject
{
    public class MarkerCollection : ObservableCollection<MkMarker>
    {
        public override string ToString()
        {
            return $"{Count}";
        }

        public MkMarker? GetLastModified()
        {
            return (Count > 0) ? this.MaxBy(a => a.LastModified) : null;
        }
    }

    private readonly MarkerCollection markers = new();

    public MkProject()
    {
    }

    public MarkerCollection Markers => markers;

    public IEnumerable<MkPart> Places()
    {
        return from marker in Markers
               from place in marker.Values
               select place;
    }

    public bool IsEmpty()
    {
        return Markers.Count == 0;
    }

    public void Close()
    {
        Markers.ForEach(a =>
        {
            a.Values.Clear();
            DisposeDiagnostics(a.Values);
        });
    }

    public static MkMarker CreateNewMarker(string name, string material, string? savePath, double width, List<List<CPiece>> piecesList, MkSizeBundle sizebundle, MkSizeGroup[][] sizeGroup)
    {
        if (piecesList.Count <= 0)
        {
            throw new ArgumentException();
        }

        List<MkPart> parts = MakePartListForSizes(sizebundle.Sizes.ToList(), piecesList, sizebundle);
        return new MkMarker(name, material, savePath, width, MkSettings.Default.MarkerLength, MkSettings.Default.MarkerMargin, sizebundle, sizeGroup, parts, MkSettings.Default.MarkerWidthUnit, MkSettings.Default.MarkerLengthUnit, MkSettings.Default.MarkerMarginUnit);
    }

    public static void UpdateSizeColors(IList<MkSize> sizes)
    {
        if (sizes.Count <= 0)
        {
            return;
        }

        sizes.ForEach(a => a.ColorR = a.ColorG = a.ColorB = byte.MaxValue);
        int num = sizes.FindIndex(a => (long)a.Quantity > 0L);
        if (num == -1)
        {
            num = 0;
        }

        for (int num2 = num - 1; num2 >= 0; num2--)
        {
            sizes[num2].SetColorRGB(ColorPaletteNumeratorAscending[(num - num2 - 1) % ColorPaletteNumeratorAscending.Length]);
        }

        int i = num + 1;
        while (i < sizes.Count)
        {
            sizes[i].SetColorRGB(ColorPaletteDenominatorAscending[(i - num - 1) % ColorPaletteDenominatorAscending.Length]);
            int num3 = i + 1;
            i = num3;
        }
    }

    private static readonly SKColor[] ColorPaletteNumeratorAscending = new SKColor[]
    {
        new SKColor(220, 20, 60),
        new SKColor(139, 0, 0),
        new SKColor(178, 34, 34),
        new SKColor(205, 92, 92),
        new SKColor(255, 0, 0),
        new SKColor(240, 128, 128),
        new SKColor(250, 128, 114)
    };

    private static readonly SKColor[] ColorPaletteDenominatorAscending = new SKColor[]
    {
        new SKColor(75, 0, 130),
        new SKColor(72, 61, 139),
        new SKColor(123, 104, 238),
        new SKColor(0, 0, byte.MaxValue),
        new SKColor(138, 43, 226),
        new SKColor(147, 112, byte.MaxValue),
        new SKColor(230, 230, 250),
        new SKColor(0, 0, 128)
    };

    public partial class PartCollection : CCollection<MkPart>
    {
        private readonly MkPartSelection selection;

        public MkPartSelection Selection => selection;

        internal PartCollection()
        {
            selection = new MkPartSelection(this);
        }

        public IEnumerable<MkPart> GetPlaces()
        {
            return from a in this
                   where a is MkPart { IsPlace: true }
                   select a;
        }

        public IEnumerable<MkPart> GetUnplaces()
        {
            return from a in this
                   where a is MkPart { IsPlace: false }
                   group a by (a.Source, a.IsNoFill)
                                into a
                   let take = (!(a.Key.IsNoFill)) ? a.Key.Source.Quantity : a.Key.Source.NoFill
                   select a.Take(Math.Max(0, (int)take))
                   into a
                   from b in a
                   select b;
        }

        public IEnumerable<MkPart> GetLockedPlaces()
        {
            return from a in this
                   where a is MkPart { IsLocked: true }
                   select a;
        }

        public IEnumerable<MkPart> GetUnlockedPlaces()
        {
            return from a in this
                   where a is MkPart { IsPlace: true, IsLocked: false }
                   select a;
        }

        public override string ToString()
        {
            return $"{Count}";
        }

        protected override void ClearItems()
        {
            base.ClearItems();
        }

        protected override void RemoveItem(int index)
        {
            MkPart? mkPart = this[index];
            base.RemoveItem(index);
            RemoveDiagnose(mkPart.Details);
        }

        protected override void InsertItem(int index, MkPart item)
        {
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, MkPart item)
        {
            base.SetItem(index, item);
        }
    }
}
