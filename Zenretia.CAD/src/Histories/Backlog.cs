using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.CAD.Models;
using Zenretia.Dxf;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Histories;

/// <summary>
/// Represents the position, scale, and path vertex states of an entity.
/// </summary>
public readonly record struct EntityPose(Vector2d[] Positions, double[] Scalars, CVertex[] PathVertices)
{
    // The names PositionState reads.
    public Vector2d[] Vertices => Positions;
    public double[] Angles => Scalars;
    public CVertex[] Slots => PathVertices;
}

/// <summary>
/// Memento that holds states of entities, and provides bidirectional undo/redo capabilities.
/// </summary>
public class ChangePositions : IMemento
{
    private readonly IReadOnlyList<CEntity> entities;
    private readonly IReadOnlyList<EntityPose> oldStates;
    private readonly IReadOnlyList<EntityPose> newStates;
    private readonly Action afterSwap;

    private ChangePositions(
        IReadOnlyList<CEntity> entities,
        IReadOnlyList<EntityPose> oldStates,
        IReadOnlyList<EntityPose> newStates,
        Action afterSwap)
    {
        this.entities = entities;
        this.oldStates = oldStates;
        this.newStates = newStates;
        this.afterSwap = afterSwap;
    }

    /// <inheritdoc/>
    public IMemento Execute()
    {
        for (int i = 0; i < entities.Count; i++)
            entities[i].RestorePose(oldStates[i]);

        afterSwap?.Invoke();

        return new ChangePositions(entities, newStates, oldStates, afterSwap);
    }

    /// <summary>Applies the new states to the entities and returns a memento that restores the old ones.</summary>
    public static IMemento Apply(
        IReadOnlyList<CEntity> entities,
        IReadOnlyList<EntityPose> oldStates,
        IReadOnlyList<EntityPose> newStates,
        Action after = null)
    {
        if (entities.Count != oldStates.Count || entities.Count != newStates.Count)
            throw new ArgumentException("The entity, old state, and new state collections must have matching lengths.");

        for (int i = 0; i < entities.Count; i++)
            entities[i].RestorePose(newStates[i]);

        after?.Invoke();

        return new ChangePositions(entities, oldStates, newStates, after);
    }
}
