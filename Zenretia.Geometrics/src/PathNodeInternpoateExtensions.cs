/*
 * Merges each run of consecutive Stroke nodes into the run's first node, then drops the later
 * nodes of the run and any MoveTo directly before a run. Each remaining Stroke node is yielded as
 * a Line node built from GetCircualrdArchAll, and other nodes pass through unchanged. Nothing runs
 * until the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Zenretia.Numerics;
using UMath = System.Math;

namespace Zenretia.Geometrics;

public static class PathNodeInternpoateExtensions
{
    public static IEnumerable<PathNode> Interpoate(this IEnumerable<PathNode> nodes, bool isClosed)
    {
        var holders = new List<List<PathNode>>();
        var movetos = new List<PathNode>();
        holders.Add(new());
        int iHolder = 0;
        int i = 0;
        var pathNodes = nodes.ToList();
        // Any non-Stroke node closes the current run and opens a new holder, so holders may stay
        // empty. For example, MoveTo, A, B, LineTo gives [], [A, B], [].
        for(; i < pathNodes.Count; i++) {
            if(pathNodes[i].Verb == PathVerb.Stroke) {
                holders[iHolder].Add(pathNodes[i]);
                if(i > 0 && pathNodes[i - 1].Verb == PathVerb.MoveTo) movetos.Add(pathNodes[i - 1]);
                continue;
            }
            holders.Add(new());
            iHolder++;
        }

        foreach(var node in holders) {
            if(node.Count > 1) {
                List<Vector2d> vectors = new();
                for(int j = 0; j < node.Count; j++) {
                    if(j == 0) {
                        vectors.AddRange(node[j].Vectors);
                    }
                    else {
                        pathNodes.Remove(node[j]);
                        // Each later node contributes only its vector at index 2, so it must hold
                        // at least three vectors.
                        vectors.Add(node[j].Vectors[2]);
                    }
                }
                // This reassigns Vectors on the first node object itself, so the caller's node is
                // changed too.
                node[0].Vectors = vectors.ToArray();
            }
        }

        foreach(var node in movetos) {
            pathNodes.Remove(node);
        }

        foreach(var node in pathNodes) {
            if(node.Verb == PathVerb.Stroke) {
                var vectors = node.Vectors.GetCircualrdArchAll(isClosed).ToArray();
                yield return new(PathVerb.Line, vectors);
            }
            else {
                yield return node;
            }
        }
    }
}
