/*
 * Captures and restores the local placement of drawing entities as three flat arrays: points,
 * scalar values and vertex references. DescribeLocal walks an entity, recursing into symbol
 * children, and appends to the arrays in a fixed order. The private Apply overload reads the
 * arrays back in that same order through shared cursors, so both walks must visit the same members
 * in the same sequence. TryCaptureFrom joins one entity's points and values with another entity's
 * vertex references, so that the result can be written onto the second entity.
 */
using Zenretia.CAD.Models;
using Zenretia.Numerics;

namespace Zenretia.CAD.Histories;

/// <summary>
/// 形状の局所座標・角度などの位置状態を取り出し、また書き戻す。
/// </summary>
public static class PositionState
{
    /// <summary>
    /// Returns null when DescribeLocal meets an unhandled entity type anywhere in the tree, so a
    /// partly filled pose is never returned.
    /// </summary>
    public static EntityPose? TryCapture(CEntity entity)
    {
        List<Vector2d> vertices = [];
        List<double> values = [];
        List<CVertex> slots = [];
        if (!DescribeLocal(entity, vertices, values, slots)) return null;
        return new EntityPose(
            vertices.ToArray(),
            values.ToArray(),
            slots.ToArray());
    }

    /// <summary>
    /// source の位置状態を、同じ型の target に適用できる形で取り出す。
    /// 点と値は source から、頂点の参照は target から取る。
    /// </summary>
    public static EntityPose? TryCaptureFrom(CEntity source, CEntity target)
    {
        // Equal types do not imply equal layouts; the three length checks below reject pairs whose
        // vertex counts, grading rules or notches differ.
        if (source.GetType() != target.GetType()) return null;
        EntityPose? sourcePose = TryCapture(source);
        if (sourcePose is not { } sp) return null;
        EntityPose? targetPose = TryCapture(target);
        if (targetPose is not { } tp) return null;
        Vector2d[] sourceV = sp.Vertices, targetV = tp.Vertices;
        if (sourceV.Length != targetV.Length) return null;
        double[] sourceA = sp.Angles, targetA = tp.Angles;
        if (sourceA.Length != targetA.Length) return null;
        CVertex[] sourceS = sp.Slots, targetS = tp.Slots;
        if (sourceS.Length != targetS.Length) return null;
        // Slots come from target because Apply matches path vertices by reference, and only
        // target's own vertex objects pass that check.
        return new EntityPose(sourceV, sourceA, targetS);
    }

    /// <summary>
    /// Appends m's state to the three lists and returns false for an unsupported type; the lists
    /// may then be partly filled, and TryCapture discards them.
    /// </summary>
    private static bool DescribeLocal(
        CEntity m,
        List<Vector2d> vertices,
        List<double> values,
        List<CVertex> slots)
    {
        if (m is CPath path)
        {
            // For each vertex this appends its position, then Delta and Translate for every
            // grading rule, then depth, width and angle for a notch. For example, a vertex with
            // two rules and a notch adds 5 points and 3 values.
            foreach (CVertex vertex in path.Vertices())
            {
                slots.Add(vertex);
                vertices.Add(vertex.Position);
                foreach (CGRule rule in vertex.GRules)
                {
                    vertices.Add(rule.Delta);
                    vertices.Add(rule.Translate);
                }
                if (vertex is CNotch notch)
                {
                    values.Add(notch.Depth);
                    values.Add(notch.Width);
                    values.Add(notch.Angle);
                }
            }
            return true;
        }
        switch (m)
        {
            case CCircle circle:
                vertices.Add(circle.Center);
                return true;
            case Arc arc:
                vertices.Add(arc.Center);
                values.Add(arc.StartAngle);
                values.Add(arc.EndAngle);
                // Booleans are stored as 1 or 0, and Apply reads them back with > 0 or != 0.
                values.Add(arc.IsCCW ? 1 : 0);
                return true;
            case CText text:
                vertices.Add(text.InsertAt);
                values.Add(text.Rotation);
                return true;
            case CBitmap image:
                vertices.Add(image.Location);
                values.Add(image.Rotation);
                values.Add(image.IsFlipped ? 1 : 0);
                return true;
            // A line symbol's points and angle come first, and then each child's entries follow in
            // child order.
            case CLineSymbol line:
                for (int k = 0; k < line.Count; k++)
                    vertices.Add(line[k].Position);
                values.Add(line.Angle);
                foreach (CEntity child in line.Entities)
                    if (!DescribeLocal(child, vertices, values, slots)) return false;
                return true;
            // Switch cases are tried in order, so an entity that matches an earlier case never
            // reaches this one.
            case CSymbol dropper:
                // 折線は両端の点も運ぶ。
                if (dropper is CFoldLine fold)
                {
                    vertices.Add(fold.StartPoint);
                    vertices.Add(fold.EndPoint);
                }
                vertices.Add(dropper.GradingHandle!.Position);
                values.Add(dropper.Angle);
                foreach (CEntity child in dropper.Entities)
                    if (!DescribeLocal(child, vertices, values, slots)) return false;
                return true;
            default: return false;
        }
    }

    /// <summary>
    /// Starts every cursor at zero. The pose must come from an entity with the same layout, or
    /// reads run past the arrays and throw.
    /// </summary>
    public static void Apply(CEntity entity, EntityPose pose)
    {
        int v = 0,
            a = 0,
            s = 0;
        Apply(entity, pose, ref v, ref a, ref s);
    }

    /// <summary>
    /// 姿勢の各配列を消費位置 (v: 点、a: 値、s: 頂点) から読み、形状へ書き戻す。
    /// </summary>
    private static void Apply(
        CEntity entity,
        EntityPose pose,
        ref int v,
        ref int a,
        ref int s)
    {
        Vector2d[] vertices = pose.Vertices;
        double[] values = pose.Angles;
        CVertex[] slots = pose.Slots;
        if (entity is CPath path)
        {
            CVertex[] live = path.Vertices().ToArray();
            // Makes sure enough recorded references remain for this path before comparing them one
            // by one.
            if (s + live.Length > slots.Length) throw new InvalidOperationException();
            // 頂点の並びが記録と一致しなければ、経路を反転してから照合し直す。
            bool idMatch = true;
            for (int k = 0; k < live.Length; k++)
                if (!ReferenceEquals(live[k], slots[s + k])) { idMatch = false; break; }
            // Reverse works in place, so a match after reversal leaves the path reversed. If it
            // still does not match, the method throws rather than writing values to the wrong
            // vertices.
            if (!idMatch)
            {
                path.Reverse();
                live = path.Vertices().ToArray();
                for (int k = 0; k < live.Length; k++)
                    if (!ReferenceEquals(live[k], slots[s + k])) throw new InvalidOperationException();
            }
            // Reads in exactly the order DescribeLocal wrote, consuming the point and value
            // cursors as it goes.
            foreach (CVertex vertex in live)
            {
                vertex.Position = vertices[v++];
                foreach (CGRule rule in vertex.GRules)
                {
                    rule.Delta = vertices[v++];
                    rule.Translate = vertices[v++];
                }
                if (vertex is CNotch notch)
                {
                    notch.Depth = values[a++];
                    notch.Width = values[a++];
                    notch.Angle = values[a++];
                }
            }
            // Moves the slot cursor past this path so that a following sibling path compares
            // against its own references.
            s = s + live.Length;
            path.InvalidateGeometry();
            return;
        }
        switch (entity)
        {
            case CCircle circle:
                circle.Center = vertices[v++];
                return;
            case Arc arc:
                arc.Center = vertices[v++];
                arc.StartAngle = values[a++];
                arc.EndAngle = values[a++];
                arc.IsCCW = values[a++] > 0;
                return;
            case CText text:
                text.SetInsertAtLocal(vertices[v++]);
                text.SetRotationLocal(values[a++]);
                return;
            case CBitmap image:
                image.Location = vertices[v++];
                image.Rotation = values[a++];
                image.IsFlipped = values[a++] != 0;
                return;
            case CLineSymbol line:
                for (int k = 0; k < line.Count; k++)
                    line[k].Position = vertices[v++];
                line.Angle = values[a++];
                // Children share the cursors, so each one consumes the entries DescribeLocal
                // appended after this symbol's angle.
                foreach (CEntity child in line.Entities)
                    Apply(child, pose, ref v, ref a, ref s);
                line.InvalidateGeometry();
                return;
            case CSymbol dropper:
                // 折線は両端の点を書き戻す。
                if (dropper is CFoldLine fold)
                {
                    fold.StartPoint = vertices[v++];
                    fold.EndPoint = vertices[v++];
                }
                dropper.GradingHandle!.Position = vertices[v++];
                dropper.Angle = values[a++];
                foreach (CEntity child in dropper.Entities)
                    Apply(child, pose, ref v, ref a, ref s);
                dropper.InvalidateGeometry();
                return;
            // An unsupported type throws here, whereas capture returns null for the same case.
            default: throw new InvalidOperationException($"対応している座標の持主ではありません '{entity.GetType().Name}'.");
        }
    }
}
