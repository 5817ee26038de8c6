using System;
using ReactiveUI;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.UI.ViewModels;

/// <summary>
/// World to View coordinate system
/// </summary>
public class ZoomController : ReactiveObject
{
    public event EventHandler? TransformChanged;

    private readonly bool upsideDown;
    public bool UpsideDown => upsideDown;

    private readonly double scaleMin;
    public double ScaleMin => scaleMin;

    private readonly double scaleMax;
    public double ScaleMax => scaleMax;

    private double scale;

    public double Scale
    {
        get => this.scale;
        private set => this.RaiseAndSetIfChanged(ref this.scale, value);
    }

    public double ScaleFactor { get; private set; }

    public Matrix3x2d MatrixToView { get; private set; }

    public Matrix3x2d MatrixToWorld { get; private set; }

    public ZoomController(bool upsideDown = false)
    {
        this.upsideDown = upsideDown;
        this.scaleMin = 1.0 / 0xFFFF;
        this.scaleMax = 0xFFFF;
        this.MatrixToView = Matrix3x2d.Identity;
        this.MatrixToWorld = this.MatrixToView;
        this.Scale = 1.0;
        this.ScaleFactor = Math.Sqrt(Math.Sqrt(2));
        this.Update(default, default, this.Scale);
    }

    public Vector2d PointToView(Vector2d worldPos) => Vector2d.Transform(worldPos, this.MatrixToView);

    public Vector2d PointToWorld(Vector2d viewPos) => Vector2d.Transform(viewPos, this.MatrixToWorld);

    private double GetMaxScale() => Math.Min(this.scaleMax, this.Scale * this.ScaleFactor);

    private double GetMinScale() => Math.Max(this.scaleMin, this.Scale / this.ScaleFactor);

    public void Increase(Vector2d viewPos)
    {
        var lr = this.PointToWorld(viewPos);

        var scale = this.GetMaxScale();

        this.Update(lr, viewPos, scale);
    }

    public void Decrease(Vector2d viewPos)
    {
        var lr = this.PointToWorld(viewPos);

        var scale = this.GetMinScale();

        this.Update(lr, viewPos, scale);
    }

    public void Extends(BoundsD worldBox, Vector2d viewSize)
    {
        Vector2d worldCenter = worldBox.Center();

        var viewCenter = viewSize * 0.5;

        double scaleX = viewSize.X / worldBox.Width;
        double scaleY = viewSize.Y / worldBox.Height;
        var scale = Math.Min(scaleX, scaleY);

        this.Update(worldCenter, viewCenter, scale);
    }

    public void Extends(BoundsD worldBox, Vector2d viewSize, double padding)
    {
        padding = Math.Max(0.0, padding);

        Vector2d worldCenter = worldBox.Center();

        var viewCenter = viewSize * 0.5;

        var scaleX = Math.Max(1.0, viewSize.X - padding - padding) / worldBox.Width;
        var scaleY = Math.Max(1.0, viewSize.Y - padding - padding) / worldBox.Height;

        var scale = Math.Min(scaleX, scaleY);

        this.Update(worldCenter, viewCenter, scale);
    }

    public void Wheel(int delta, Vector2d view)
    {
        var lr = this.PointToWorld(view);
        var scale = delta > 0 ? this.GetMaxScale() : this.GetMinScale();

        this.Update(lr, view, scale);
    }

    public void Pan(Vector2d world, Vector2d view)
    {
        this.Update(world, view, this.Scale);
    }

    public void Update(Vector2d world, Vector2d view, double scale)
    {
        if (scale < this.scaleMin)
            scale = this.scaleMin;

        if (scale > this.scaleMax)
            scale = this.scaleMax;

        Matrix3x2d matrix = Matrix3x2d.Identity;
        matrix = Matrix3x2d.Multiply(matrix, Matrix3x2d.CreateTranslation(-world.X, -world.Y));
        matrix = Matrix3x2d.Multiply(matrix, Matrix3x2d.CreateScale(
            scale, this.upsideDown ? -scale : scale));

        matrix = Matrix3x2d.Multiply(matrix, Matrix3x2d.CreateTranslation(view.X, view.Y));

        this.Update(matrix);
    }

    public void Update(Matrix3x2d matrixToView)
    {
        if (!GeometricsMath.AlmostEqualsEps(matrixToView, this.MatrixToView))
        {
            if (Matrix3x2d.Invert(matrixToView, out var matrixToWorld))
            {
                this.MatrixToWorld = matrixToWorld;
                this.Scale = matrixToView.M11;
                this.MatrixToView = matrixToView;
            }

            this.TransformChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
