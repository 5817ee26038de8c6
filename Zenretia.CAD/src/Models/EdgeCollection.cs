using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace Zenretia.CAD.Models;

/// <summary>
/// エッジコレクション
/// </summary>
public class EdgeCollection: IReadOnlyList<CEdge>
{
    /// <summary>
    /// セグメント
    /// </summary>
    private readonly CSegment Owner;

    /// <summary>
    /// エッジリスト
    /// </summary>
    private readonly List<CEdge> _edges = [];

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="owner">セグメント</param>
    internal EdgeCollection(CSegment owner)
    {
        // Every edge added, inserted or removed through this collection gets this segment set as
        // its Owner, or has it cleared.
        Owner = owner;
    }

    /// <summary>
    /// エッジの取得
    /// </summary>
    /// <param name="index">インデックス</param>
    /// <returns>エッジ</returns>
    public CEdge this[int index] => _edges[index];
    
    /// <summary>
    /// 個数
    /// </summary>
    public int Count => _edges.Count;

    /// <summary>
    /// エッジリストの列挙子の取得
    /// </summary>
    /// <returns>列挙子</returns>
    public IEnumerator<CEdge> GetEnumerator() => _edges.GetEnumerator();

    /// <summary>
    /// 非ジェネリックIEnumerableとしてのIEnumeratorの取得
    /// </summary>
    /// <returns>IEnumerator</returns>
    IEnumerator IEnumerable.GetEnumerator() => ((IEnumerable)_edges).GetEnumerator();

    ///<summary> 
    ///指定したエッジのインデックスを返す
    ///</summary>
    ///<param name="item">エッジ</param>
    ///<returns>インデックス</returns>
    public int IndexOf(CEdge item)
    {
        // Returns -1 when the edge is not in the list.
        return _edges.IndexOf(item);
    }

    /// <summary>
    /// 先頭のエッジの取得
    /// </summary>
    public CEdge? First => _edges.Count == 0 ? null : _edges[0];
    
    /// <summary>
    /// 末のエッジの取得
    /// </summary>
    public CEdge? Last => _edges.Count == 0 ? null : _edges[^0x01];

    /// <summary>
    /// エッジ追加
    /// </summary>
    /// <param name="edge">エッジ</param>
    public void Add(CEdge edge)
    {
        // The owner is set, but unlike AddRange and Insert, the segment is not updated here.
        edge.Owner = Owner;
        _edges.Add(edge);
    }

    /// <summary>
    /// エッジ一覧追加
    /// </summary>
    /// <param name="edges">エッジ一覧</param>
    public void AddRange(IEnumerable<CEdge> edges)
    {
        // Owners are set per edge, but the segment is updated only once, after the whole batch is
        // added.
        foreach (var item in edges)
        {
            item.Owner = Owner;
            _edges.Add(item);
        }

        ArrangePoints();
    }

    /// <summary>
    /// 指定したインデックスにエッジを挿入
    /// </summary>
    /// <param name="index">インデックス</param>
    /// <param name="edge">エッジ</param>
    public void Insert(int index, CEdge edge)
    {
        edge.Owner = Owner;
        // An index at or past Count appends instead of throwing; a negative index still throws
        // from List.Insert.
        if (index < _edges.Count)
            _edges.Insert(index, edge);
        else
            _edges.Add(edge);
        
        ArrangePoints();
    }

    /// <summary>
    /// エッジの破棄
    /// </summary>
    /// <param name="edge">エッジ</param>
    /// <param name="isArrange">整理</param>
    public void Remove(CEdge edge, bool isArrange = true)
    {
        // With isArrange false, the edge keeps its Source and Target, and only its owner is
        // detached.
        if (isArrange)
        {
            DisconnectPoints(edge);
        }

        // An edge not in the list still has its owner cleared, and the segment is still updated.
        edge.Owner = null;
        _edges.Remove(edge);
        
        ArrangePoints();
    }

    /// <summary>
    /// エッジの削除
    /// </summary>
    /// <param name="index">インデックス</param>
    /// <param name="isArrange">整理</param>
    public void RemoveAt(int index, bool isArrange = true)
    {
        // An index outside the list throws from the indexer before anything is removed.
        var edge = _edges[index];
        if (edge != null)
            Remove(edge, isArrange);
    }

    /// <summary>
    /// エッジの削除
    /// </summary>
    /// <param name="edge">エッジ</param>
    /// <param name="isArrange">整理</param>
    public void RemoveAt(CEdge edge, bool isArrange = true)
    {
        // Unlike Remove, an edge that is not in the list is left untouched, and no update runs.
        var index = _edges.IndexOf(edge);
        if (index >= 0x00)
        {
            if (isArrange)
            {
                DisconnectPoints(edge);
            }
        
            edge.Owner = null;
            _edges.RemoveAt(index);
        
            ArrangePoints();
        }
    }

    /// <summary>
    /// エッジの削除
    /// </summary>
    /// <param name="index">インデックス</param>
    /// <param name="isArrange">整理</param>
    /// <returns>エッジ</returns>
    public CEdge[] RemoveRange(int index, bool isArrange = true)
    {
        // Removes everything from index to the end. For example, with 5 edges and index 2, count
        // is 3 and edges 2 to 4 are returned. An index equal to Count returns an empty array.
        var count = _edges.Count - index;
        var edges = new CEdge[count];
        _edges.CopyTo(index, edges, 0x00, count);
        for (var i = 0x00; i < edges.Length; i += 0x01)
        {
            edges[i].Owner = null;
        }
        
        // Connections are cut while the edges are still reachable in the list, before RemoveRange
        // drops them.
        for (int i = index; i < _edges.Count; i += 0x01)
        {
            if (isArrange)
            {
                DisconnectPoints(_edges[i]);
            }

            _edges[i].Owner = null;
        }
        _edges.RemoveRange(index, count);
        
        ArrangePoints();

        return edges;
    }

    /// <summary>Other names the path code reads, removes and splits off edges under.</summary>
    public CEdge GetEdge(int index) => this[index];

    public void RemoveEdge(CEdge edge, bool isArrange = true) => Remove(edge, isArrange);

    public CEdge[] Split(int index, bool isArrange = true) => RemoveRange(index, isArrange);

    public CEdge[] BlindEntries(int index, bool isArrange = true) => RemoveRange(index, isArrange);

    /// <summary>The start vertex of the first edge and the end vertex of the last.</summary>
    public CVertex? StartState => First?.StartVertex;

    public CVertex? EndState => Last?.EndVertex;

    /// <summary>
    /// エッジの削除
    /// </summary>
    public void Clear()
    {
        // The removed edges keep their Owner and connections, and the segment is not updated.
        _edges.Clear();
    }
    
    /// <summary>
    /// エッジの接続解除
    /// </summary>
    /// <param name="edge">エッジ</param>
    private void DisconnectPoints(CEdge edge)
    {
        // Clears both endpoint links so the detached edge no longer refers to its neighbours.
        edge.Source = null;
        edge.Reset();
        edge.Target = null;
    }

    /// <summary>
    /// セグメントの更新
    /// </summary>
    private void ArrangePoints()
    {
        // Every structural change ends here, so the segment is recomputed from the current edge
        // order.
        CSegment.Update(Owner);
    }
}
