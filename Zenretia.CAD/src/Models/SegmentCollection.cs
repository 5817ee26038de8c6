#nullable enable

using System.Collections;
using Zenretia.Numerics;

// ReSharper disable CheckNamespace
// ReSharper disable MemberCanBeMadeStatic.Global

namespace Zenretia.CAD.Models;

/// <summary>
/// セグメントコレクションクラス
/// </summary>
public class SegmentCollection : IReadOnlyList<CSegment> {
    /// <summary>
    /// The path this collection belongs to.
    /// </summary>
    readonly CPath _mPath;

    /// <summary>
    /// Segments list.
    /// </summary>
    readonly List<CSegment> _mSegments;

    #region Constructors

    /// <summary>
    /// Initialize with path
    /// </summary>
    /// <param name="m">Path</param>
    internal SegmentCollection(CPath m) {
        _mPath = m;
        _mSegments = [];
    }

    /// <summary>
    /// Initialize with path
    /// </summary>
    /// <param name="m">Path</param>
    /// <param name="n">Initial segments</param>
    internal SegmentCollection(CPath m, IEnumerable<CSegment> n) {
        _mPath = m;
        _mSegments = [..n];
    }

    #endregion

    #region IReadOnlyList<CSegment>

    /// <summary>
    /// セグメントのインデックサ
    /// </summary>
    /// <param name="index">インデックス 0～</param>
    /// <returns>セグメント</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public CSegment this[int index] => _mSegments[index];

    /// <summary>
    /// セグメント数
    /// </summary>
    public int Count => _mSegments.Count;

    /// <summary>
    /// イテレータを返します
    /// </summary>
    /// <returns></returns>
    public IEnumerator<CSegment> GetEnumerator() => _mSegments.GetEnumerator();

    /// <inheritdoc />
    IEnumerator IEnumerable.GetEnumerator() => _mSegments.GetEnumerator();

    /// <summary>
    /// Gets the index of the specified segment in the collection.
    /// </summary>
    /// <param name="item">The segment to locate.</param>
    /// <returns>The zero-based index of the segment, or -1 if not found.</returns>
    public int IndexOf(CSegment item) => _mSegments.IndexOf(item);

    #endregion

    #region Properties

    /// <summary>
    /// 先頭のセグメント
    /// </summary>
    public CSegment? First => _mSegments.Count == 0 ? null : _mSegments[0];

    /// <summary>
    /// 末尾のセグメント
    /// </summary>
    public CSegment? Last => _mSegments.Count == 0 ? null : _mSegments[^1];
    #endregion

    #region Add / Remove

    /// <summary>
    /// Add segment
    /// </summary>
    /// <param name="segment">Segment to add</param>
    public void Add(CSegment segment) {
        // The owner is set before the segment is stored, so any segment added this way points back
        // to this path.
        segment.Path = _mPath;
        _mSegments.Add(segment);
    }

    /// <summary>
    /// 複数セグメントをパスに追加
    /// </summary>
    /// <param name="segments">セグメンコレクション</param>
    public void AddRange(IEnumerable<CSegment> segments) {
        foreach (var item in segments) {
            item.Path = _mPath;
            _mSegments.Add(item);
        }
    }

    /// <summary>
    /// Insert segment at specified index.
    /// If index is beyond the list count, segment is added at the end.
    /// </summary>
    /// <param name="index">Index to insert. Negative index is not supported.
    /// If index is beyond the list count, segment is added at the end.
    /// </param>
    /// <param name="segment">Segment to insert</param>
    /// <exception cref="ArgumentOutOfRangeException">index is minus</exception>
    public void Insert(int index, CSegment segment) {
        segment.Path = _mPath;

        // An index at or past Count appends. A negative index reaches List.Insert, which throws
        // ArgumentOutOfRangeException.
        if (index < _mSegments.Count) {
            _mSegments.Insert(index, segment);
            return;
        }

        _mSegments.Add(segment);
    }

    /// <summary>
    /// Removes an element from a list
    /// </summary>
    /// <param name="segment">Segment to remove</param>
    /// <param name="isArrange">if set to <c>true</c> [is arrange].</param>
    public void Remove(CSegment segment, bool isArrange = true) {
        // Arrange reads the segment's Path, so it has to run before Path is cleared below.
        if (isArrange) Arrange(segment);

        segment.Path = null;
        _mSegments.Remove(segment);
    }

    /// <summary>
    /// Removes the element at the specified index of the list
    /// </summary>
    /// <param name="index">Index</param>
    /// <param name="isArrange">if set to <c>true</c> [is arrange].</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public void RemoveAt(int index, bool isArrange = true) {
        var item = _mSegments[index];
        if (isArrange) Arrange(item);

        item.Path = null;
        _mSegments.RemoveAt(index);
    }

    /// <summary>
    /// Removes an element from a list
    /// </summary>
    /// <param name="segment">Segment to remove</param>
    /// <param name="isArrange">if set to <c>true</c> [is arrange].</param>
    public void RemoveAt(CSegment segment, bool isArrange = true) {
        var index = _mSegments.IndexOf(segment);
        // An absent segment leaves the list, its Path and the path's edges untouched.
        if (index < 0) return;

        // Arrange runs before Path is cleared, for the same reason as in Remove.
        if (isArrange) Arrange(segment);

        segment.Path = null;
        _mSegments.RemoveAt(index);
    }

    /// <summary>
    /// Removes the range.
    /// isArrange: 繋がったオブジェクトを
    /// 除した場合に連結を調整する
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="isArrange">if set to <c>true</c> [is arrange].</param>
    /// <returns>CSegment.</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public CSegment[] RemoveRange(int index, bool isArrange = true) {
        // A negative index returns an empty array and changes nothing.
        if (index < 0) return [];
        // Everything from index to the end is taken. For example, Count 5 and index 2 gives 3
        // segments.
        var count = _mSegments.Count - index;

        var list = new CSegment[count];
        _mSegments.CopyTo(index, list, 0, count);

        for (var i = index; i < index + count; i++) {
            if (isArrange) Arrange(_mSegments[i]);
            _mSegments[i].Path = null;
        }

        _mSegments.RemoveRange(index, count);

        // The returned segments keep their list order and no longer point to this path.
        return list;
    }
    #endregion

    #region Operators

    /// <summary>
    /// 指定したセグメントを削除する
    /// 使用上注意 セグメントの連結は調整しない
    /// </summary>
    /// <param name="Seg">削除するセグメント指定</param>
    public void Pop(CSegment? Seg) {
        var index = _mSegments.IndexOf(Seg!);
        // Unlike Remove, this never adjusts edges. An absent segment returns with nothing changed.
        if (index < 0) return;

        Seg!.Path = null;
        _mSegments.RemoveAt(index);
    }

    /// <summary>
    /// セグメントを先端の位置から回す
    /// 指定したセグメントが先頭になる
    /// </summary>
    /// <param name="first">Segment.</param>
    public void Rotate(CSegment first) {
        var index = _mSegments.IndexOf(first);
        if (index == 0) return;
        // Each pass moves the current first segment to the end. For example, [A,B,C,D] with first
        // = C gives index 2, then [B,C,D,A], then [C,D,A,B]. If the segment is absent, the index
        // is -1, the loop never runs and the order is unchanged.
        for (var i = 0; i < index; i++) {
            var item = _mSegments[0];
            _mSegments.RemoveAt(0);
            _mSegments.Add(item);
        }
    }
    /// <summary>Other names the path code reads and removes segments under.</summary>
    public CSegment GetSegment(int index) => this[index];

    public void RemoveSegment(CSegment segment, bool isArrange = true) => Remove(segment, isArrange);

    public void StartFrom(CSegment first) => Rotate(first);

    public CSegment[] RemoveFrom(int index, bool isArrange = true) => RemoveRange(index, isArrange);

    /// <summary>A path built from pieces of another takes that path's attributes back.</summary>
    internal static void RestoreBackup(CPath path, CPath source) => path.EquipTo(source);

    #endregion

    #region Dispose

    /// <summary>
    /// このインスタンスを消去します
    /// </summary>
    public void Clear() => _mSegments.Clear();

    /// <summary>
    /// Arrange path
    /// これを実行してから削除しないと
    /// セグメントの繋がりが崩れる
    /// </summary>
    /// <param name="m">Segment to remove</param>
    void Arrange(CSegment m) {
        // m.Path must still be set here. Every non-null edge of the owning path is removed, not
        // only edges that touch m.
        foreach (var item in m.Path!.Edges().ToList()) {
            if (item is not null)
                m.Path.RemoveEdge(item);
        }

        // This runs only after the path's edges have been removed.
        m.InvalidateGeometry();
    }

    #endregion
}
