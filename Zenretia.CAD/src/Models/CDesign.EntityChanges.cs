/*
 * Keeps a design's piece list, grading and cached bounds in step with its entity collection. Each
 * constructor subscribes to change events on both collections. An entity change is sent, by its
 * action, to one of three handlers that set or clear each entity's design link and add entities
 * to, or take them from, the entity sets of their pieces. The handlers then add or subtract whole
 * pieces in the piece collection. Every entity or piece change clears the cached bounds.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using Zenretia.Geometrics;

namespace Zenretia.CAD.Models;

public partial class CDesign : CObject
{
    /// <summary>
    /// Only stencil entities count towards the bounds; other entities' geometry is left out of the
    /// box.
    /// </summary>
    private BoundsD CalculateBounds() =>
        entities.Where(o => o.IsStencil).Select(o => o.Geom).GetBounds();

    private CStyleData styleData = new();

    private CCollection<CText> digitTexts = UCCollection.Empty<CText>();

    private CCollection<CGuideLine> guideLines = UCCollection.Empty<CGuideLine>();

    /// <summary>
    /// With this constructor, styleData keeps the default instance made by its initialiser.
    /// </summary>
    public CDesign()
    {
        pieces = UCCollection.Empty<CPiece>();
        entities = UCCollection.Empty<CEntity>();
        pieces.CollectionChanged += OnPiecesChanged;
        entities.CollectionChanged += OnEntitiesChanged;
    }

    public CDesign(CStyleData sst)
    {
        Initialise(sst);
        pieces = UCCollection.Empty<CPiece>();
        entities = UCCollection.Empty<CEntity>();
        pieces.CollectionChanged += OnPiecesChanged;
        entities.CollectionChanged += OnEntitiesChanged;
    }

    public CDesign(CStyleData sst, IEnumerable<CEntity> entities)
    {
        Initialise(sst);
        pieces = UCCollection.Empty<CPiece>();
        this.entities = UCCollection.Empty<CEntity>();
        pieces.CollectionChanged += OnPiecesChanged;
        this.entities.CollectionChanged += OnEntitiesChanged;
        // Subscribing before this Union lets any change event it raises reach OnEntitiesChanged,
        // so the passed entities go through the same Add path as later additions.
        this.entities.Union(entities);
    }

    private void OnPiecesChanged(object? _, NotifyCollectionChangedEventArgs __)
    {
        bounds = null;
        OnPiecesUpdated();
    }

    private void OnEntitiesChanged(object? _, NotifyCollectionChangedEventArgs args)
    {
        // These casts give null when the event carries no item list, as on Reset; each handler
        // then returns early or skips that side.
        var entitiesAdded = (args.NewItems as System.Collections.IList)?.OfType<CEntity>();
        var entitiesRemoved = (args.OldItems as System.Collections.IList)?.OfType<CEntity>();

        switch (args.Action)
        {
            case NotifyCollectionChangedAction.Add:
                RemoveEntities(entitiesAdded);
                break;
            case NotifyCollectionChangedAction.Remove:
                DeleteEntities(entitiesRemoved);
                break;
            case NotifyCollectionChangedAction.Replace:
                ReplaceEntities(entitiesAdded, entitiesRemoved);
                break;
            // Reset carries no item lists, so grading is freed for a size change and the piece
            // collection is reset as a whole.
            case NotifyCollectionChangedAction.Reset:
                CGrading? grading = GetGrading();
                grading?.FreeForSizeChange();
                pieces.ResetRobust();
                break;
        }

        bounds = null;
    }

    /// <summary>
    /// Handles added entities: each is linked to this design and joined to its piece's entity set,
    /// then each touched piece has its geometry invalidated and is added to pieces if absent.
    /// </summary>
    private void RemoveEntities(IEnumerable<CEntity>? entities)
    {
        if (entities is null)
            return;

        entities.ForEach(o => o.SetDesign(this));

        foreach (var group in entities.Where(o => o.IsStencil).GroupBy(o => o.Piece))
        {
            // Only entities the piece does not already hold are unioned, so an entity is never
            // added to its piece twice.
            var newEntities = group.Where(o => !group.Key.Entities.Contains(o)).ToArray();

            if (newEntities.Length != 0)
                group.Key.Union(newEntities);
        }

        var grading = GetGrading();
        if (grading is not null)
            grading.FreePiecesForSizeChange(entities.Where(o => o.NeedsFreeingForSizeChange));

        // Distinct keeps a piece with several new entities from being invalidated or added more
        // than once.
        var piecesTouched = entities.Select(o => o.Piece)
            .OfType<CPiece>()
            .Distinct();

        piecesTouched.ForEach(o => o.InvalidateGeometry());

        var piecesAdded = piecesTouched.Where(o => pieces.NotContains(o));

        pieces.Union(piecesAdded);
    }

    /// <summary>
    /// Handles removed entities: graded ones are freed from grading first, then design links are
    /// cleared and entities leave their pieces.
    /// </summary>
    private void DeleteEntities(IEnumerable<CEntity>? entities)
    {
        if (entities is null)
            return;

        CGrading? grading = GetGrading();

        if (grading is not null)
            grading.FreePieces(entities.Where(o => o.IsGraded));

        entities.ForEach(o => o.SetDesign(null));

        foreach (var group in entities.Where(o => o.IsStencil).GroupBy(o => o.Piece))
        {
            var existingEntities = group.Where(o => group.Key.Entities.Contains(o)).ToArray();

            if (existingEntities.Length != 0)
                group.Key.Subtract(existingEntities);
        }

        var piecesTouched = entities.Select(o => o.Piece)
            .OfType<CPiece>()
            .Distinct();

        // A piece that has no entities left is unlinked from the design and subtracted from
        // pieces.
        piecesTouched.Where(o => !o.Entities.Any()).ForEach(o => o.SetDesign(null));

        var piecesRemoved = piecesTouched
            .Where(o => !o.Entities.Any())
            .Where(o => pieces.Contains(o));

        pieces.Subtract(piecesRemoved);
    }

    /// <summary>
    /// Does the remove steps and then the add steps in one pass, so the piece collection changes at
    /// most once.
    /// </summary>
    private void ReplaceEntities(IEnumerable<CEntity>? entitiesAdded, IEnumerable<CEntity>? entitiesRemoved)
    {
        if (entitiesRemoved is not null)
        {
            CGrading? grading = GetGrading();

            if (grading is not null)
                grading.FreePieces(entitiesRemoved.Where(o => o.IsGraded));

            entitiesRemoved.ForEach(o => o.SetDesign(null));

            foreach (var group in entitiesRemoved.Where(o => o.IsStencil).GroupBy(o => o.Piece))
            {
                var existingEntities = group.Where(o => group.Key.Entities.Contains(o)).ToArray();

                if (existingEntities.Length != 0)
                    group.Key.Subtract(existingEntities);
            }
        }

        if (entitiesAdded is not null)
        {
            entitiesAdded.ForEach(o => o.SetDesign(this));

            foreach (var group in entitiesAdded.Where(o => o.IsStencil).GroupBy(o => o.Piece))
            {
                var newEntities = group.Where(o => !group.Key.Entities.Contains(o)).ToArray();

                if (newEntities.Length != 0)
                    group.Key.Union(newEntities);
            }

            CGrading? grading = GetGrading();

            if (grading is not null)
                grading.FreePiecesForSizeChange(entitiesAdded.Where(o => o.NeedsFreeingForSizeChange));
        }

        IEnumerable<CPiece> piecesRemoved = Array.Empty<CPiece>();

        if (entitiesRemoved is not null)
        {
            // These queries are deferred; they are first run at the Except calls below, after the
            // added entities are already in their pieces. So a piece that just gained an entity is
            // no longer empty and is not removed.
            var piecesRemovedTryGet = entitiesRemoved.Select(o => o.Piece)
                .OfType<CPiece>()
                .Distinct();

            piecesRemovedTryGet.Where(o => !o.Entities.Any()).ForEach(o => o.SetDesign(null));

            piecesRemoved = piecesRemovedTryGet
                .Where(o => !o.Entities.Any())
                .Where(o => pieces.Contains(o));
        }

        IEnumerable<CPiece> piecesAdded = Array.Empty<CPiece>();

        if (entitiesAdded is not null)
        {
            var piecesAddedTryGet = entitiesAdded.Select(o => o.Piece)
                .OfType<CPiece>()
                .Distinct();

            piecesAddedTryGet.ForEach(o => o.InvalidateGeometry());

            piecesAdded = piecesAddedTryGet
                .Where(o => pieces.NotContains(o));
        }

        // Both piece sets are turned into arrays here, so the Any checks below do not run the
        // queries again. A piece in both sets is kept out of the added set.
        var piecesAddedOnly = new List<CPiece>();
        piecesAddedOnly.AddRange(piecesAdded.Except(piecesRemoved));
        piecesAdded = piecesAddedOnly.ToArray();

        var piecesRemovedOnly = new List<CPiece>();
        piecesRemovedOnly.AddRange(piecesRemoved.Except(piecesAdded));
        piecesRemoved = piecesRemovedOnly.ToArray();

        // If pieces are both added and removed, one Replace call does both; otherwise only a Union
        // or only a Subtract is made, and nothing is done when both sets are empty.
        if (piecesAdded.Any())
        {
            if (piecesRemoved.Any())
            {
                pieces.Replace(piecesAdded, piecesRemoved);
                return;
            }
            pieces.Union(piecesAdded);
            return;
        }

        if (piecesRemoved.Any())
            pieces.Subtract(piecesRemoved);
    }

    /// <summary>
    /// Only the cached bounds are cleared, so the next read has to work them out again.
    /// </summary>
    public void InvalidateGeometry() => bounds = null;

    private void Initialise(CStyleData sst) => styleData = sst;

    private CGrading? GetGrading() => grading;

    private void OnPiecesUpdated() => OnPropertyChanged(nameof(Pieces));
}
