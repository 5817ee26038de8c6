using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenretia.CAD.Models;

/// <summary>
/// Aggregate result of a size-merge run: one entry per group plus convenience accessors for
/// the merged / skipped / partial buckets.
/// </summary>
public sealed class MergeReport
{
    private readonly List<SizeMergeGroup> _groups = [];

    public IReadOnlyList<SizeMergeGroup> Groups => _groups;

    public int MergedCount => _groups.Count(g => g.Status == SizeMergeStatus.Merged);

    public int PartialCount => _groups.Count(g => g.Status == SizeMergeStatus.Partial);

    public int SkippedCount => _groups.Count(g => g.Status == SizeMergeStatus.Skipped);

    public bool HasSkipped => SkippedCount > 0;

    public bool HasPartial => PartialCount > 0;

    public IEnumerable<SizeMergeGroup> Skipped => _groups.Where(g => g.Status == SizeMergeStatus.Skipped);

    public IEnumerable<SizeMergeGroup> Partials => _groups.Where(g => g.Status == SizeMergeStatus.Partial);

    internal void Add(SizeMergeGroup group) => _groups.Add(group);

    internal void AddMerged(string pieceName, int pieceCount) =>
        _groups.Add(new(pieceName, SizeMergeStatus.Merged, null, string.Empty, pieceCount));

    internal void AddSkipped(string pieceName, SizeMergeSkipReason reason, string detail, int pieceCount) =>
        _groups.Add(new(pieceName, SizeMergeStatus.Skipped, reason, detail, pieceCount));
}
