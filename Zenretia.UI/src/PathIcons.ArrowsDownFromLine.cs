using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows;
using System.Windows.Media;
using Zenretia.Windows;

#pragma warning disable CA1810 // Initialize reference type static fields inline

namespace Zenretia.UI;

/// <summary>
/// A collection of pre-made Zenretia <see cref="ImageSource"/>s for common icons.
/// </summary>
public static partial class PathIcons
{
    public static ImageSource ArrowsDownFromLineImage => CadImageCache317 ??= Icon("M88.9829 360.482L88.9829 564.741M88.9829 564.741C88.9829 590.235 109.837 610.482 135.768 610.482L254.439 610.482M88.9829 564.741C88.9829 539.246 109.837 519 135.768 519L254.439 519M619.236 858.5C544.019 858.5 483 796.158 483 719.204L483 360.482M75 31L774.701 31C800.649 31 821.5 51.2465 821.5 76.7412L821.5 858.64M619.236 858.5L655.595 858.5C681.543 858.5 702.329 838.253 702.329 812.759L702.329 380.728M619.236 858.5C682.742 858.5 734.803 816.003 749.333 759.245" , 5.0f, StrokeBuilder.LineCap.Round, StrokeBuilder.LineJoin.Round, false, false);
}
