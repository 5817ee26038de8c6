namespace Zenretia.Nest.Models;

using Splat;
using ReactiveUI;
using Numerics;
using Geometrics;

public abstract class MkObject : ReactiveObject
{
    static long _lastInstanceId = 1;
    static long _lastEntryId = 1;
    static long _lastModifiedTick;
    internal static long NextInstanceId() => _lastInstanceId++;
    internal static long NextEntryId() => _lastEntryId++;
    public static long LastModifiedTick() => _lastModifiedTick;
    public static long NextModifiedTick() => ++_lastModifiedTick;

    public static string NextEntryName() => $"E{Guid.NewGuid()}";
}
