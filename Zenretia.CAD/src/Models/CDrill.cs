/*
 * Drill mark symbol drawn as an inner circle, a cross and an outer circle, all sized from
 * Diameter. The parts are built around the origin, then rotated by Angle and moved to Position.
 * The constructor puts the symbol on a Cut-type layer. Scale multiplies Diameter while the
 * creating flag is set, then calls the base scaling.
 */
using System.Text.Json;
using Zenretia.Common;
using Zenretia.Dxf;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// 立体加工
/// </summary>
public class CDrill : CSymbol
{
    // 直径
    private double Diameter_;

    /// <summary>
    /// 直径
    /// </summary>
    public double Diameter { get => Diameter_; set { if (SetProperty(ref Diameter_, value)) { this.MarkAsUpdated(); } } }

    /// <summary>
    /// Only the diameter is stored, as a bare JSON number.
    /// </summary>
    public override string Data => JsonSerializer.Serialize(Diameter);

    #region 生成

    /// <summary>
    /// 立体加工
    /// ※シンボルはシンボルシートに登録されている必要があります。
    /// </summary>
    /// <param name="position">位置</param>
    /// <param name="diameter">直径</param>
    public CDrill(Vector2d position, double diameter, double angle = default, bool bCreate = true, CHandle? handle = default) : base(CSymbolType.Drill, position, angle, handle)
    {
        Diameter_ = diameter;
        // A new CLayer is made from the current layer with its type set to Cut, so the symbol
        // always sits on a cut layer.
        Layer = new CLayer(Layer) { Type = CLayerType.Cut };

        // With bCreate false the creating flag is held during MarkAsUpdated, so any Create it
        // starts returns at the IsCreating guard.
        this.SetSymbolCreating(!bCreate);
        try
        {
            this.MarkAsUpdated();
        }
        finally
        {
            this.SetSymbolCreating(false);
        }
    }
    protected override void Create()
    {
        if (IsCreating || Diameter == default)
        {
            return;
        }

        this.SetSymbolCreating(true);

        try
        {
            Entities.Clear();

            var innerCurcle = new CCircle { Center = default, Radius = Diameter * IntConstants.DoubleConstant(6) };
            var line1 = new CLine(new Vector2d(-Diameter, default), new Vector2d(Diameter, default));
            var line2 = new CLine(new Vector2d(default, -Diameter), new Vector2d(default, Diameter));
            var outerCrcle = new CCircle { Center = default, Radius = Diameter * IntConstants.DoubleConstant(67) };

            Entities.Add(innerCurcle);
            Entities.Add(line1);
            Entities.Add(line2);
            Entities.Add(outerCrcle);
            // Rotation is about the origin and comes before the move, so the mark turns around its
            // own centre, not the drawing origin.
            Entities.ForEach(m => m.Rotate(default, Angle));
            Entities.ForEach(m => m.Move(Position));
        }
        finally
        {
            this.SetSymbolCreating(false);
        }
        this.OnCreated();
    }
    #endregion

    #region コピー
    public override CEntity Clone(bool isPicking = false)
    {
        var cloned = new CDrill(Position, Diameter, Angle, false);
        cloned.SetParent(true);
        try
        {
            this.CopyCommonProperties(cloned, isPicking);
        }
        finally
        {
            cloned.SetParent(false);
        }
        return cloned;
    }
    public override void Scale(double scale)
    {
        this.SetSymbolCreating(true);
        try
        {
            // The Diameter setter calls MarkAsUpdated; the creating flag makes a Create it starts
            // return early, and the base Scale then scales the existing entities.
            Diameter *= scale;
        }
        finally
        {
            this.SetSymbolCreating(false);
        }
        base.Scale(scale);
    }
    public override void Scale(Vector2d scale)
    {
        this.SetSymbolCreating(true);
        try
        {
            // Only the X factor sets the new diameter, so non-uniform scaling keeps the circles
            // round.
            Diameter *= scale.X;
        }
        finally
        {
            this.SetSymbolCreating(false);
        }
        base.Scale(scale);
    }
    #endregion

    /// <summary>
    /// The hole itself: the inner circle of the drill mark.
    /// </summary>
    public CCircle? GetCircle() => Entities.OfType<CCircle>().FirstOrDefault();
}
