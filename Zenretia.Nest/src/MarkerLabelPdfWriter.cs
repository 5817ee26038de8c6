using System;
using System.Linq;

using SkiaSharp;
using Topten.RichTextKit;

using Zenretia.Common;
using Zenretia.Nest;
using Zenretia.Geometrics;
using Zenretia.Nest.Models;
using Zenretia.Nest.Painting;
using Zenretia.Numerics;
using Microsoft.Extensions.DependencyInjection;
using Zenretia.Nest.Configurations;
using Zenretia.Nest.Resources;

internal class MarkerLabelPdfWriter
{
    private string labelText;

    public string LabelText
    {
        get => this.labelText;
        set => this.labelText = value;
    }

    public void ExportLabel(string path, string author, MkMarker marker, MkLabelOptions options)
    {
        var pdf = new SKDocumentPdfMetadata
        {
            Author = author,
            Title = this.LabelText,
            Creation = DateTime.Now,
            Modified = DateTime.Now,
            Subject = "",
            Creator = "",
            Producer = ""
        };
        float unit = IntConstants.hat(1);
        float pageWidth = IntConstants.hat(2) * unit, pageHeight = IntConstants.hat(3) * unit, margin = IntConstants.hat(4) * unit;
        using var s = SKDocument.CreatePdf(path, pdf);

        var painter = new MkPainter();
        if (options is not null)
        {
            painter.LabelOptions.ShowPieceName = options.ShowPieceName;
            painter.LabelOptions.ShowSizeName = options.ShowSizeName;
            painter.LabelOptions.ShowMaterial = options.ShowMaterial;
            painter.LabelOptions.ShowQuantity = options.ShowQuantity;
            painter.LabelOptions.RemoveEmptyLines = options.RemoveEmptyLines;
            painter.LabelOptions.ShowIndex = options.ShowIndex;
            painter.LabelOptions.ShowIndexOrName = options.ShowIndexOrName;
            painter.LabelOptions.ShowPlace = options.ShowPlace;
        }

        var mainStyle = new Style
        {
            FontWeight = IntConstants.har(29),
            FontSize = IntConstants.hat(5),
            TextColor = SKColors.Black,
            FontFamily = this.GetFontFamily()
        };
        var minorStyle = new Style
        {
            FontSize = IntConstants.hat(6),
            TextColor = SKColors.Black,
            FontFamily = this.GetFontFamily()
        };
        var numberStyle = new Style
        {
            FontSize = IntConstants.hat(6),
            TextColor = SKColors.Red,
            FontFamily = this.GetFontFamily()
        };
        using var cMain = s.BeginPage(pageWidth, pageHeight);

        var spec = new PrintSpec { Caption = "" };
        var file = marker.FileInfo;
        var filename = file?.Name;
        if (filename == null)
            filename = string.Concat(marker.Name, "");
        spec.MarkerName = filename;
        spec.Note = marker.Material;
        spec.Width = $"{marker.Width / IntConstants.hau(15)}{Math.Round(marker.Width / LengthUnit.Inch.ToMillimeterFactor(), 2)}";
        spec.TotalLength = $"{marker.Measure.Length / IntConstants.hau(15)}{Math.Round(marker.Measure.Length / LengthUnit.Yard.ToMillimeterFactor(), 2)}";
        spec.Utilization = $"{Math.Round(marker.Measure.Efficiency * IntConstants.hau(2), 2)}";
        var length = marker.Measure.Length;
        var bundles = marker.CreateBundle();
        spec.Consumption = $"{Math.Round(length / bundles.Sum(z => z.Value.Division) / LengthUnit.Yard.ToMillimeterFactor(), 2)}";
        spec.Quantity = $"{marker.Places.Count()}{marker.Counter.PlaceCount}";
        var clue = marker.CreateBundle();
        spec.SizeBundle = string.Join("", clue.Select(z => $"{z.Key.Name}:{z.Value.Division}"));

        float lx = margin + IntConstants.hat(7), ty = margin, lh = IntConstants.hat(8), right = IntConstants.hat(0);
        this.DrawText(cMain, spec.Caption ?? "", lx, ty, mainStyle);

        ty += IntConstants.hat(9);
        right = Math.Max(this.DrawText(cMain, "Print time", lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, Strings.File, lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, Strings.Material, lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, Strings.Width, lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, Strings.Length, lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, Strings.Efficiency, lx, ty, minorStyle), right);

        lx = right;
        ty = margin + IntConstants.hat(9);
        right = Math.Max(this.DrawText(cMain, $"{DateTime.Now}", lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, spec.MarkerName, lx, ty, numberStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, spec.Note, lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, spec.Width, lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, spec.TotalLength, lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, spec.Utilization, lx, ty, minorStyle), right);
        ty += lh;

        var bottom = ty;
        var separatorX = right + IntConstants.hat(10);
        lx = right + IntConstants.hat(11);

        ty = margin + IntConstants.hat(9);
        right = Math.Max(this.DrawText(cMain, "Consumption", lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, Strings.Quantity, lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, Strings.Size, lx, ty, minorStyle), right);

        lx = right + IntConstants.hat(7);
        ty = margin + IntConstants.hat(9);
        right = Math.Max(this.DrawText(cMain, spec.Consumption, lx, ty, numberStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, spec.Quantity, lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, spec.SizeBundle, lx, ty, minorStyle), right);

        var brush = new SKPaint { IsStroke = true };
        var top = margin + IntConstants.hat(10);
        cMain.DrawRect(margin, top, pageWidth - margin - margin, bottom - top, brush);
        cMain.DrawLine(separatorX, top, separatorX, bottom, brush);

        using (new SKAutoCanvasRestore(cMain))
        {
            var world = new BoundsD(IntConstants.hau(7), IntConstants.hau(7), marker.Measure.Length, marker.Width);
            var screen = new BoundsD(margin, pageHeight / IntConstants.hau(9), pageWidth - margin, pageHeight - margin);
            var scale = Math.Min(screen.Width / world.Width, screen.Height / world.Height);
            var worldToDrawing = Matrix3x2d.Identity;
            worldToDrawing = Matrix3x2d.Multiply(worldToDrawing, Matrix3x2d.FromScale(scale, -scale));
            worldToDrawing = Matrix3x2d.Multiply(worldToDrawing, Matrix3x2d.FromTranslation(margin, pageHeight - margin));
            var mtx = worldToDrawing.ToSKMatrix();
            cMain.SetMatrix(mtx);

            var show = App.Current.Services.GetRequiredService<WorkspaceSettings>();
            painter.DrawMarkerDimension(cMain, marker.Width, marker.Margin);
            painter.DrawPlaces(cMain, marker);
            if (show.ShowSewLine)
                painter.DrawPlaceSewLines(cMain, marker);
            if (show.ShowGrainLine)
                painter.DrawPlaceGrainline(cMain, marker);
            if (show.ShowNotch)
                painter.DrawNotches(cMain, marker);
            if (show.ShowDrillHole)
                painter.DrawDrillHoles(cMain, marker);
            if (show.ShowInternalLine)
                painter.DrawPlaceInternals(cMain, marker);
            if (show.ShowPieceName || show.ShowSizeName)
                painter.DrawLabels(cMain, marker);
            if (show.ShowRuler)
                painter.DrawLength(cMain, marker);
            cMain.Flush();
        }
        s.Close();
    }

    private float DrawText(SKCanvas canvas, string text, float x, float y, IStyle style)
    {
        if (string.IsNullOrEmpty(text))
            return x;
        var paragraph = new TextBlock();
        paragraph.AddText(text, style);
        paragraph.Paint(canvas, new SKPoint(x, y), null);
        return x + paragraph.MeasuredWidth;
    }

    private string GetFontFamily()
    {
        var fontManager = SKFontManager.Default;
        string[] names = ["Meiryo", "VerdanaPi", "ML", "SimHei", "yaHei", "ui", "YouYuan"];
        for (var i = 0; i < names.Length; i++)
        {
            var name = names[i];
            var typeface = fontManager.MatchFamily(name);
            if (typeface is not null)
            {
                if (string.Equals(typeface.FamilyName, name))
                {
                    return name;
                }
            }
        }
        return SKTypeface.Default.FamilyName;
    }
}
