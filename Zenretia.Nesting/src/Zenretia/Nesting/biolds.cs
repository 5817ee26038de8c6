using System;
using System.Collections.Concurrent;

using Clipper2Lib;

using Zenretia.Nesting.Genetics;

using static Zenretia.Nesting.NestMath;
using HashCode = System.HashCode;

namespace Zenretia.Nesting;

public readonly struct ShapeKey(long uid, bool flip, double buffer, double rot) : IEquatable<ShapeKey>
{
    public long Uid
        => uid;

    public long UID
        => uid;

    public bool Flip
        => flip;

    public double Buffer
        => buffer;

    public double Rot
        => rot;

    public override string ToString()
        => $"'{uid}','{flip}','{buffer}','{rot}'";

    public bool Equals(ShapeKey other)
        => Uid == other.Uid && Flip == other.Flip && Buffer == other.Buffer && Rot == other.Rot;

    public override bool Equals(object obj)
        => obj is ShapeKey other && Equals(other);

    public static bool operator ==(ShapeKey left, ShapeKey right)
        => left.Equals(right);

    public static bool operator !=(ShapeKey left, ShapeKey right)
        => !(left == right);

    public override int GetHashCode()
        => HashCode.Combine(Uid, Flip, Buffer, Rot);
}

public readonly struct PlaceKey(ShapeKey shape, Point64 offset) : IEquatable<PlaceKey>
{
    public ShapeKey Shape
        => shape;

    public Point64 Offset
        => offset;

    public ShapeKey ShapeKey
        => shape;

    public Point64 Position
        => offset;

    public override string ToString()
        => $"'{Shape}','{Offset}'";

    public bool Equals(PlaceKey other)
        => Shape.Equals(other.Shape) && Offset.Equals(other.Offset);

    public override bool Equals(object obj)
        => obj is PlaceKey other && Equals(other);

    public static bool operator ==(PlaceKey left, PlaceKey right)
        => left.Equals(right);

    public static bool operator !=(PlaceKey left, PlaceKey right)
        => !(left == right);

    public override int GetHashCode()
        => HashCode.Combine(Shape, Offset);
}

public readonly struct NfpKey : IEquatable<NfpKey>
{
    public NfpKey(ShapeKey aKey, ShapeKey bKey)
        : this(aKey.Uid, aKey.Flip, aKey.Buffer, aKey.Rot,
            bKey.Uid, bKey.Flip, bKey.Buffer, bKey.Rot)
    {
    }

    public NfpKey(long aid, bool aflip, double abuffer, double arot,
        long bid, bool bflip, double bbuffer, double brot)
    {
        AId = aid;
        AFlip = aflip;
        ABuffer = abuffer;
        ARot = arot;

        BId = bid;
        BFlip = bflip;
        BBuffer = bbuffer;
        BRot = brot;
    }

    public long AId { get; }

    public bool AFlip { get; }

    public double ABuffer { get; }

    public double ARot { get; }

    public long BId { get; }

    public bool BFlip { get; }

    public double BBuffer { get; }

    public double BRot { get; }

    public ShapeKey AKey
        => new(AId, AFlip, ABuffer, ARot);

    public ShapeKey BKey
        => new(BId, BFlip, BBuffer, BRot);

    public ShapeKey A
        => AKey;

    public ShapeKey B
        => BKey;

    public NfpKey Reversed()
        => GetReverseKey();

    public override string ToString()
        => $"'{AId}','{AFlip}','{ABuffer}','{ARot}','{BId}','{BFlip}','{BBuffer}','{BRot}'";

    public NfpKey GetReverseKey()
        => new(BId, BFlip, BBuffer, BRot, AId, AFlip, ABuffer, ARot);

    public bool Equals(NfpKey other)
        => AId == other.AId && AFlip == other.AFlip && ABuffer == other.ABuffer && ARot == other.ARot
            && BId == other.BId && BFlip == other.BFlip && BBuffer == other.BBuffer && BRot == other.BRot;

    public override bool Equals(object obj)
        => obj is NfpKey other && Equals(other);

    public static bool operator ==(NfpKey left, NfpKey right)
        => left.Equals(right);

    public static bool operator !=(NfpKey left, NfpKey right)
        => !(left == right);

    public override int GetHashCode()
        => HashCode.Combine(AId, AFlip, ABuffer, ARot, BId, BFlip, BBuffer, BRot);
}

public readonly struct BinNfpKey : IEquatable<BinNfpKey>
{
    public BinNfpKey(long bin, ShapeKey bKey)
        : this(bin, bKey.Uid, bKey.Flip, bKey.Buffer, bKey.Rot)
    {
    }

    public BinNfpKey(long aid, long bid, bool bflip, double bbuffer, double brot)
    {
        AId = aid;

        BId = bid;
        BFlip = bflip;
        BBuffer = bbuffer;
        BRot = brot;
    }

    public long AId { get; }

    public long MarkerId
        => AId;

    public long BId { get; }

    public bool BFlip { get; }

    public double BBuffer { get; }

    public double BRot { get; }

    public ShapeKey BKey
        => new(BId, BFlip, BBuffer, BRot);

    public override string ToString()
        => $"'{AId}','{BId}','{BFlip}','{BBuffer}','{BRot}'";

    public bool Equals(BinNfpKey other)
        => AId == other.AId
            && BId == other.BId && BFlip == other.BFlip && BBuffer == other.BBuffer && BRot == other.BRot;

    public override bool Equals(object obj)
        => obj is BinNfpKey other && Equals(other);

    public static bool operator ==(BinNfpKey left, BinNfpKey right)
        => left.Equals(right);

    public static bool operator !=(BinNfpKey left, BinNfpKey right)
        => !(left == right);

    public override int GetHashCode()
        => HashCode.Combine(AId, BId, BFlip, BBuffer, BRot);
}
