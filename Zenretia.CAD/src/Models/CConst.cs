/*
 * Lists a segment's vertices in chain order, and holds shared layer names and snap widths. The
 * snap widths are turned into model-space tolerances for a given zoom. The vertex list is rebuilt
 * from Edges each time it is enumerated, so it always follows the current edges. Each tolerance
 * helper divides a fixed width by the zoom scale, so tolerances shrink as the view is magnified.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using Zenretia.Common;
using Zenretia.Dxf;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    /// <summary>
    /// CAD用線分
    /// </summary>
    public partial class CSegment : CObject, IDirectionObject, ISegmentSelect, ITransform
    {
        /// <summary>
        /// 頂点走査
        /// </summary>
        [JsonIgnore]
        [NotNull]
        public IEnumerable<CVertex> Vertices
        {
            get
            {
                // Each edge adds its start vertex, and null starts are skipped.
                foreach (var edge in Edges)
                {
                    var v = edge.StartVertex;
                    if (v != null)
                        yield return v;
                }

                // With an empty Edges list nothing is yielded; otherwise only the chain's final
                // end vertex is added here.
                if (Edges.Count > 0)
                {
                    var start = Edges[0].StartVertex;
                    var end = Edges[Edges.Count - 1].EndVertex;
                    // A closed chain ends on the same object it started on, so that vertex is not
                    // repeated. For edges A→B, B→C and C→A the result is A, B, C. The test
                    // compares references, so an equal but distinct end vertex is still yielded.
                    if (end != null && !ReferenceEquals(end, start))
                        yield return end;
                }
            }
        }
    }

    /// <summary>
    /// The tolerance helpers divide by zoomScale. At zoomScale 2, the aperture is 30/2 = 15, the
    /// hit tolerance is 10/2 = 5 and the near tolerance is 5/2 = 2.5.
    /// </summary>
    public static class CConst
    {
        /// <summary>
        /// オブジェクト名につけるマーク
        /// </summary>
        public static readonly string CurrentLayerMark =
            "└カレント";

        /// <summary>
        /// レイヤの既定名
        /// </summary>
        public static readonly string DefaultLayerName =
            "既定";
		
		/// <summary>
        /// コマンド中に作成するレイヤの既定名
        /// </summary>
        public static readonly string DefaultEditLayerName =
            "編集";
        /// <summary>
        /// ピクセル定数
        /// </summary>
        public const double Pixel = 30.0;
        /// <summary>
        /// 端点スナップ幅(原寸)
        /// </summary>
        public const double HitSnap = 10.0;
        /// <summary>
        /// 移動スナップ用(半分)
        /// </summary>
        public const double NearSnap = HitSnap / 2.0;      // スナップ幅(半分)

        /// <summary>
        /// SnapTolerance has the same value as HitSnap but is a separate constant, so changing one
        /// leaves the other unchanged.
        /// </summary>
        internal const double SnapTolerance = 10.0;
        internal const int CellCapacity = 64;
        internal const int LeafCapacity = 16;
        internal const int NodeCapacity = 8;

        /// <summary>
        /// アパーチャと同じ,
        /// デフォルト幅は無いので...
        /// 常に引数が必要でローカル変数になるはず
        /// </summary>
        /// <param name="zoomScale">ズーム倍率</param>
        /// <returns>アパーチャ</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double GetAperture(double zoomScale)
            => Pixel / zoomScale;

        /// <summary>
        /// HitSnapApertureと同じ,
        /// デフォルト幅は無いので...
        /// </summary>
        /// <param name="zoomScale">ズーム倍率</param>
        /// <returns>スナップネアトール</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double GetHitSnapTol(double zoomScale)
            => HitSnap / zoomScale;

        /// <summary>
        /// NearSnapApertureと同じ,
        /// デフォルト幅は無いので...
        /// </summary>
        /// <param name="zoomScale">ズーム倍率</param>
        /// <returns>ヒットネアトール</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double GetNearSnapTol(double zoomScale)
            => NearSnap / zoomScale;
    }
}
