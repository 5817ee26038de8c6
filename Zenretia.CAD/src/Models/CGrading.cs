using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace Zenretia.CAD.Models;

/// <summary>
/// The grading of a design: its sizes in order, the reference (sample) size, which sizes are
/// shown with which colour, and the entities that are graded.
/// </summary>
public class CGrading
{
    private readonly HashSet<CEntity> graded = new(ReferenceEqualityComparer.Instance);

    /// <summary>The sizes, smallest first.</summary>
    public string[] Sizes { get; set; } = [];

    /// <summary>The sample size the other sizes are graded from.</summary>
    public string Reference { get; set; } = string.Empty;

    /// <summary>Whether each size is shown.</summary>
    public Dictionary<string, bool> Annotations { get; } = [];

    /// <summary>The colour each size is drawn in.</summary>
    public Dictionary<string, SKColor> Colors { get; } = [];

    public IEnumerable<CEntity> GradedEntities => graded;

    public int ReferenceIndex => System.Array.IndexOf(Sizes, Reference);

    /// <summary>
    /// Brings the shown sizes in line with <see cref="Sizes"/>: a size without an entry is
    /// hidden, an entry for a size that is gone is dropped.
    /// </summary>
    public void Load()
    {
        foreach (var size in Sizes)
            Annotations.TryAdd(size, false);
        foreach (var size in Annotations.Keys.Except(Sizes).ToList())
        {
            Annotations.Remove(size);
            Colors.Remove(size);
        }
    }

    public void SetGraded(IEnumerable<CEntity> entities)
    {
        foreach (var entity in entities)
        {
            graded.Add(entity);
            entity.IsGraded = true;
        }
    }

    public void ClearGraded() => FreePieces(graded.ToList());

    /// <summary>
    /// The entities leave the grading.
    /// </summary>
    public void FreePieces(IEnumerable<CEntity> entities)
    {
        foreach (var entity in entities.ToList())
        {
            graded.Remove(entity);
            entity.IsGraded = false;
        }
    }

    /// <summary>
    /// Entities graded for other sizes are freed before they join this grading.
    /// </summary>
    public void FreePiecesForSizeChange(IEnumerable<CEntity> entities)
    {
        foreach (var entity in entities.ToList())
        {
            entity.ClearGrading();
            graded.Remove(entity);
        }
    }

    /// <summary>
    /// The sizes change as a whole: every graded entity is freed.
    /// </summary>
    public void FreeForSizeChange() => FreePiecesForSizeChange(graded.ToList());

    public void Clear()
    {
        ClearGraded();
        Sizes = [];
        Reference = string.Empty;
        Annotations.Clear();
        Colors.Clear();
    }
}
