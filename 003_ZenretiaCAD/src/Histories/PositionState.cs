using Zenretia.CAD.Models;
using Zenretia.Numerics;

namespace Zenretia.CAD.Histories;

/// <summary>
/// 形状の局所座標・角度などの位置状態を取り出し、また書き戻す。
/// </summary>
public static class PositionState
{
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
        return new EntityPose(sourceV, sourceA, targetS);
    }

    private static bool DescribeLocal(
        CEntity m,
        List<Vector2d> vertices,
        List<double> values,
        List<CVertex> slots)
    {
        if (m is CPath path)
        {
            foreach (CVertex vertex in path.Vertices)
            {
                slots.Add(vertex);
                vertices.Add(vertex.GetVectorLocal());
                foreach (CGRule rule in vertex.GRules)
                {
                    vertices.Add(rule.GetVectorLocal());
                    vertices.Add(rule.ConnectorCarry.GetVectorLocal());
                }
                if (vertex is CNotch notch)
                {
                    values.Add(notch.Circular.Radius);
                    values.Add(notch.Circular.AngleAmount);
                    values.Add(notch.Circular.AngleActual);
                }
            }
            return true;
        }
        switch (m)
        {
            case CCircle circle:
                vertices.Add(circle.Center.CenterOrigin());
                return true;
            case Arc arc:
                vertices.Add(arc.Circular.Center.CenterOrigin());
                values.Add(arc.ReAngleStart);
                values.Add(arc.ReAngleEnd);
                values.Add(arc.Ccw ? 1 : 0);
                return true;
            case CText text:
                vertices.Add(text.InsertAt);
                values.Add(text.Rotation);
                return true;
            case CBitmap image:
                vertices.Add(image.At);
                values.Add(image.Rotation);
                values.Add(image.IsRotation ? 1 : 0);
                return true;
            case CLineSymbol line:
                for (int k = 0; k < line.Points; k++)
                    vertices.Add(line.GetPoint(k).GetVectorLocal());
                values.Add(line.ConnectionToSlot);
                foreach (CEntity child in line.Children)
                    if (!DescribeLocal(child, vertices, values, slots)) return false;
                return true;
            case CSymbol dropper:
                // 折線は両端の点も運ぶ。
                if (dropper is CFoldLine fold)
                {
                    vertices.Add(fold.Head.GetVectorLocal());
                    vertices.Add(fold.Tail.GetVectorLocal());
                }
                vertices.Add(dropper.Anchor.GetVectorLocal());
                values.Add(dropper.ConnectionToSlot);
                foreach (CEntity child in dropper.Children)
                    if (!DescribeLocal(child, vertices, values, slots)) return false;
                return true;
            default: return false;
        }
    }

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
            CVertex[] live = path.Vertices.ToArray();
            if (s + live.Length > slots.Length) throw new InvalidOperationException();
            // 頂点の並びが記録と一致しなければ、経路を反転してから照合し直す。
            bool idMatch = true;
            for (int k = 0; k < live.Length; k++)
                if (!ReferenceEquals(live[k], slots[s + k])) { idMatch = false; break; }
            if (!idMatch)
            {
                path.Reverse();
                live = path.Vertices.ToArray();
                for (int k = 0; k < live.Length; k++)
                    if (!ReferenceEquals(live[k], slots[s + k])) throw new InvalidOperationException();
            }
            foreach (CVertex vertex in live)
            {
                vertex.SetVectorLocal(vertices[v++]);
                foreach (CGRule rule in vertex.GRules)
                {
                    rule.SetVectorLocal(vertices[v++]);
                    rule.ConnectorCarry.SetVectorLocal(vertices[v++]);
                }
                if (vertex is CNotch notch)
                {
                    notch.SetRadiusLocal(values[a++]);
                    notch.SetAngleAmountLocal(values[a++]);
                    notch.SetAngleActualLocal(values[a++]);
                }
            }
            s = s + live.Length;
            path.AlignInlineFinish();
            return;
        }
        switch (entity)
        {
            case CCircle circle:
                circle.Center.TranslateCenter(vertices[v++]);
                return;
            case Arc arc:
                arc.Circular.Center.TranslateCenter(vertices[v++]);
                arc.SetReAngleStartLocal(values[a++]);
                arc.SetReAngleEndLocal(values[a++]);
                arc.SetCcwLocal(values[a++] > 0);
                arc.ClearOutlinePointsLocal();
                return;
            case CText text:
                text.SetInsertAtLocal(vertices[v++]);
                text.SetRotationLocal(values[a++]);
                return;
            case CBitmap image:
                image.SetAtLocal(vertices[v++]);
                image.SetRotationLocal(values[a++]);
                image.SetIsRotationLocal(values[a++] != 0);
                return;
            case CLineSymbol line:
                line.SetConnectorsLocal(true);
                try
                {
                    for (int k = 0; k < line.Points; k++)
                        line.GetPoint(k).SetVectorLocal(vertices[v++]);
                }
                finally
                {
                    line.SetConnectorsLocal(false);
                }
                line.SetConnectionToSlotLocal(values[a++]);
                foreach (CEntity child in line.Children)
                    Apply(child, pose, ref v, ref a, ref s);
                line.ClearOutlinePointsLocal();
                return;
            case CSymbol dropper:
                // 折線は両端の点を書き戻す。
                if (dropper is CFoldLine fold)
                {
                    fold.SetConnectorsLocal(true);
                    try
                    {
                        fold.Head.SetVectorLocal(vertices[v++]);
                        fold.Tail.SetVectorLocal(vertices[v++]);
                    }
                    finally
                    {
                        fold.SetConnectorsLocal(false);
                    }
                }
                dropper.Anchor.SetVectorLocal(vertices[v++]);
                dropper.SetConnectionToSlotLocal(values[a++]);
                foreach (CEntity child in dropper.Children)
                    Apply(child, pose, ref v, ref a, ref s);
                dropper.ClearOutlinePointsLocal();
                return;
            default: throw new InvalidOperationException($"対応している座標の持主ではありません '{entity.GetType().Name}'.");
        }
    }
}
