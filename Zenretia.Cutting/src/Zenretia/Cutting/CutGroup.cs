using Zenretia.Cutting.Painting;
namespace Zenretia.Cutting;

public abstract class CutGroup : CutItem {

    private readonly List<CutItem> zs;
    private string zt;

    public List<CutItem> Items => this.zs;

    public string Hint {
        get => this.zt;
        set => this.zt = value;
    }

    public CutGroup() {
        this.zs = [];
    }

    public CutGroup(CutItem[] items): this() {
        this.zs.AddRange(items);
    }

    public override string ToString() {
        return this.GetType().Name ?? "";
    }

    public IEnumerable<CutPoint> GetPoints() {
        foreach (var a in this.zs) {
            switch (a) {
                case CutPiece x: {
                    foreach (var b in x.GetPoints()) yield return b;
                    break;
                }
                case CutBlock x: {
                    foreach (var b in x.GetPoints()) yield return b;
                    break;
                }
                case CutCmd x: {
                    var p = x.Point();
                    if (p.HasValue) yield return p.Value;
                    break;
                }
                default: throw new Exception();
            }
        }
    }

    public IEnumerable<CutCmd> Cmds() {
        foreach (var a in this.zs) {
            switch (a) {
                case CutCmd x: yield return x; break;
                case CutBlock x: {
                    foreach (var b in x.Cmds) yield return b;
                    break;
                }
                case CutGroup x: {
                    foreach (var b in x.Cmds()) yield return b;
                    break;
                }
                default: throw new Exception();
            }
        }
    }

    public IEnumerable<T> Blocks<T>() where T : CutBlock {
        foreach (var a in this.zs) {
            if (a is T b) {
                yield return b;
            } else if (a is CutPiece c) {
                foreach (var d in c.Blocks<T>()) yield return d;
            }
        }
    }
    public IEnumerable<CutDrillBlock> Drills() => this.Blocks<CutDrillBlock>();
    public IEnumerable<CutKnifeBlock> Knives() => this.Blocks<CutKnifeBlock>();
    public IEnumerable<CutLabelBlock> Labels() => this.Blocks<CutLabelBlock>();

}
