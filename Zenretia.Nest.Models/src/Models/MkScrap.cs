using System.Text.Json.Serialization;
using NetTopologySuite.Geometries;
using SkiaSharp;
using Zenretia.Common;
using Zenretia.Nesting;

namespace Zenretia.Nest.Models;

public class MkScrap : MkObject
{
    private readonly long uid = new Random().NextInt64();

    private NestShape region;

    private readonly List<NestShape> holes;

    private readonly SKColor color;

    private readonly List<MkPart> nearParts = new List<MkPart>();

    private bool isSelected;

    public long Uid => uid;

    public NestShape Region
    {
        get
        {
            return region;
        }
        set
        {
            region = value;
        }
    }

    public List<NestShape> Holes => holes;

    public SKColor Color => color;

    public List<MkPart> NearPlaces => nearParts;

    public bool IsSelected
    {
        get
        {
            return isSelected;
        }
        set
        {
            isSelected = value;
        }
    }

    public MkScrap(NestShape region)
    {
        this.region = region;
        this.holes = new List<NestShape>();
        this.color = MakeRandomDarkColor();
    }

    private SKColor MakeRandomDarkColor()
    {
        Random rd;
        if (region.Area < 0.0)
        {
            int num = new Random().Next(72) + 73;
            rd = new Random();
            SKColor sKColor = new SKColor((byte)num, (byte)(rd.Next(14) + 14), (byte)(rd.Next(14) + 14));
            return UtGeom.Hsl(in sKColor, 34);
        }
        rd = new Random();
        int num2 = rd.Next(14) + 14;
        int num3 = new Random().Next(14) + 14;
        int num4 = new Random().Next(72) + 73;
        SKColor sKColor2 = new SKColor((byte)num2, (byte)num3, (byte)num4);
        return UtGeom.Hsl(in sKColor2, 34);
    }
}
