/*
 * Base for drawing objects that holds visibility, lock, selection and activity flags and pushes
 * each change down to the objects beneath. Setting IsVisible, IsLocked or IsSelected, or calling
 * ClearSelection or SelectAll, runs DoAncestry, which picks children by the object's kind and
 * hands each one to DoLocus or DoPhyletic. DoLocus goes through the child's public setter or
 * method, so the change carries on to that child's own children, while DoPhyletic writes the
 * child's fields and stops there. The visibility and lock getters also consult the layer, so a
 * stored flag and the reported value can differ. Each instance takes a sequential ID from a static
 * counter shared by all threads.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading;

namespace Zenretia.CAD.Models;

public abstract class CObject : NotifyBase {
    /// <summary>
    /// Backing value for ID, Id and CursorKey; filled from the shared counter at construction, but
    /// the ID setter can overwrite it.
    /// </summary>
    private int jjg;
    protected bool _isVisible;
    protected bool _isLocked;
    /// <summary>
    /// Selection flag behind IsSelected; DoPhyletic writes it directly without going through the
    /// setter.
    /// </summary>
    private bool jjh;
    /// <summary>
    /// Active flag; Deselect clears it without a change notification, so hiding or deselecting an
    /// object also deactivates it.
    /// </summary>
    private bool jji;
    private long jjj;
    private string jjk;
    private string jjl;
    private string jjm;
    private int jjn;
    private string jjo;
    /// <summary>
    /// Next ID to hand out, shared by every instance and advanced atomically in UpdateSia.
    /// </summary>
    private static int jjp;

    /// <summary>
    /// Type name without its first character, so an object of type CEdge reports Edge.
    /// </summary>
    [Category("Attribute"), Display(Order = 0)]
    public string Name => GetType().Name.Substring(1);

    [Category("Attribute"), Display(Order = 1)]
    public int ID { get => jjg; set => jjg = value; }

    [Browsable(false)]
    public int Id => jjg;

    /// <summary>
    /// The key the object is named by in messages.
    /// </summary>
    [Browsable(false)]
    public int CursorKey => jjg;

    /// <summary>
    /// Entities carry a layer of their own; the parts of an entity show the layer of theirs.
    /// </summary>
    [Browsable(false)]
    public virtual CLayer Layer { get => this.TakeToLayer(); set { } }

    /// <summary>
    /// Falls back to the enum's default value when there is no layer.
    /// </summary>
    public CLayerType GetLayerType() => Layer?.Type ?? default;

    /// <summary>The entity the object is or belongs to: a section, segment, edge or vertex gives its path.</summary>
    public CEntity? ToEntity() => this switch { CEntity entity => entity, CSection section => section.Path, CSegment segment => segment.Path, CEdge edge => edge.Path, CVertex vertex => vertex.Path, _ => null };

    [Category("Common")]
    [Display(Name = "Visible", Order = 41)]
    [Editable(false)]
    public bool IsVisible {
        // A hidden layer hides the object without touching _isVisible, so showing the layer again
        // restores the object's own setting.
        get { if (Layer is null) { return _isVisible; } if (Layer.IsVisible) { return _isVisible; } return false; }
        set {
            // True when the value does not change; the notification only fires on a real change,
            // while deselection and propagation run either way.
            bool ct = _isVisible == value;
            _isVisible = value;

            if (value == false) {
                Deselect();
            }

            // Pushes the flag to the children even when it is unchanged, so setting true again
            // re-shows children that were hidden one by one.
            UpdatePositionValue();

            if (ct == false) {
                OnPropertyChanged("IsVisible");
            }
        }
    }

    /// <summary>
    /// Affects this object only; the IsSelected notification fires only if it was selected.
    /// </summary>
    void Deselect() {
        if (jjh) {
            jjh = false;
            OnPropertyChanged("IsSelected");
        }

        jji = false;
    }

    /// <summary>
    /// Marks this object alone as selected, notifying only on a change.
    /// </summary>
    void Select() {
        if (jjh) {
            return;
        }

        jjh = true;
        OnPropertyChanged("IsSelected");
    }


    /// <summary>
    /// Through the Activity kind, each child reached by DoLocus runs ClearSelection in turn, so the
    /// whole subtree is cleared; segments of a path with sections are only deselected.
    /// </summary>
    public void ClearSelection() {
        Deselect();
        DoAncestry(ChangeKind.Activity, false);
    }

    /// <summary>
    /// Through the Refresh kind, each child reached by DoLocus runs SelectAll in turn; segments of
    /// a path with sections are only selected.
    /// </summary>
    public void SelectAll() {
        Select();
        DoAncestry(ChangeKind.Refresh, true);
    }

    void UpdatePositionValue() => DoAncestry(ChangeKind.Visibility, _isVisible);

    /// <summary>
    /// Applies a change through the child's own setter or method, so the child runs DoAncestry
    /// itself and the change reaches every level below.
    /// </summary>
    static void DoLocus(CObject model, ChangeKind flag, bool param) {
        switch (flag) {
            case ChangeKind.Visibility: model.IsVisible = param; break;
            case ChangeKind.Lock: model.IsLocked = param; break;
            case ChangeKind.Selection: model.IsSelected = param; break;
            case ChangeKind.Activity: model.ClearSelection(); break;
            case ChangeKind.Refresh: model.SelectAll(); break;
        }
    }

    /// <summary>
    /// Applies a change to the child's own fields only, with no further propagation; hiding also
    /// deselects the child.
    /// </summary>
    static void DoPhyletic(CObject model, ChangeKind flag, bool param) {
        switch (flag) {
            case ChangeKind.Visibility:
                if (model._isVisible != param) {
                    model._isVisible = param;
                    model.OnPropertyChanged("IsVisible");
                }

                if (param == false) {
                    model.Deselect();
                }

                break;

            case ChangeKind.Lock:
                if (model._isLocked != param) {
                    model._isLocked = param;
                    model.OnPropertyChanged("IsLocked");
                }
                break;

            case ChangeKind.Selection:
                if (model.jjh != param) {
                    model.jjh = param;
                    model.OnPropertyChanged("IsSelected");
                }
                break;

            case ChangeKind.Activity: model.Deselect(); break;
            case ChangeKind.Refresh: model.Select(); break;
        }
    }

    /// <summary>
    /// Children are chosen by the first matching type test, in the order written, so a type that
    /// matches two tests gets only the earlier branch; an object matching none ends the walk.
    /// </summary>
    void DoAncestry(ChangeKind flag, bool param) {
        if (this is CPiece piece) {
            foreach (CEntity entity in piece.Entities) {
                DoLocus(entity, flag, param);
            }
        } else if (this is CPath path) {
            // With sections, the change goes in full through the sections, while segments are only
            // flagged, so their edges are not reached from here; without sections, the segments
            // get it in full.
            if (path.Sections.Count > 0) {
                foreach (CSection section in path.Sections) {
                    DoLocus(section, flag, param);
                }

                foreach (CSegment segment in path.Segments) {
                    DoPhyletic(segment, flag, param);
                }
            } else {
                foreach (CSegment segment in path.Segments) {
                    DoLocus(segment, flag, param);
                }
            }
        } else if (this is CSection section) {
            foreach (CEdge edge in section.Edges) {
                DoLocus(edge, flag, param);
            }
        } else if (this is CSegment segment) {
            foreach (CEdge edge in segment.Edges) {
                DoLocus(edge, flag, param);
            }
        } else if (this is CEdge edge) {
            // Either end may be null and is then skipped.
            if (edge.AccessPosition != null) {
                DoLocus(edge.AccessPosition, flag, param);
            }
            if (edge.JunctionPosition != null) {
                DoLocus(edge.JunctionPosition, flag, param);
            }
        } else if (this is CSymbol symbol) {
            foreach (CEntity entity in symbol.Entities) {
                DoLocus(entity, flag, param);
            }

            foreach (CPosition pos in Positions()) {
                DoLocus(pos, flag, param);
            }
        } else if (this is CEntity) {
            foreach (CPosition pos in Positions()) {
                DoLocus(pos, flag, param);
            }
        }
    }

    [Category("Common")]
    [Display(Name = "Locked", Order = 42)]
    [Editable(false)]
    public bool IsLocked {
        // Trace: a hidden object reports false even with _isLocked set; a shown object on a locked
        // layer reports true; otherwise the stored flag is returned.
        get { if (!IsShadow()) { return false; } CLayer lay = Layer; if (lay is null || IsInsisted == false) { return _isLocked; } return lay.IsLocked; }
        set {
            // True when unchanged; propagation runs regardless, the notification only on a change.
            bool ct = _isLocked == value;
            _isLocked = value;
            
            ActiveLock();

            if (ct == false) {
                OnPropertyChanged("IsLocked");
            }
        }
    }

    /// <summary>
    /// Stored lock flag, ignoring visibility and layer.
    /// </summary>
    public bool GetLock() => _isLocked;

    void ActiveLock() => DoAncestry(ChangeKind.Lock, _isLocked);

    [Category("Common")]
    [Display(Name = "Selected", Order = 51)]
    [Editable(false)]
    public bool IsSelected {
        get => jjh;
        set {
            // Selecting an already selected object does nothing, but deselecting always
            // propagates, even when the object was already clear.
            if (jjh == value && value) {
                return;
            }

            SetProperty(ref jjh, value);

            ActiveSelection();
        }
    }

    void ActiveSelection() => DoAncestry(ChangeKind.Selection, jjh);

    [Category("Common")]
    [Display(Name = "Active", Order = 61)]
    [Editable(false)]
    public bool IsActive { get => jji; set => jji = value; }

    /// <summary>
    /// True only for an entity whose OwnerPiece is a CPiece that is itself active.
    /// </summary>
    [Category("Common")]
    [Display(Name = "Parent Active", Order = 62)]
    [Editable(false)]
    public bool IsParentActive { get { if (this is CEntity entity) { if (entity.OwnerPiece is CPiece owner) { return owner.IsActive; } } return false; } }

    [Category("Structure")]
    [Display(Name = "Line Number", Order = 0)]
    [Editable(false)]
    public long LineNumber { get => jjj; set => jjj = value; }

    [Category("Structure")]
    [Display(Name = "Handle", Order = 5)]
    [Editable(false)]
    public string Handle { get => jjk; set => jjk = value; }

    [Category("Structure")]
    [Display(Name = "Line Type Name", Order = 6)]
    [Editable(false)]
    public string LineTypeName { get => jjl; set => jjl = value; }

    [Category("Structure")]
    [Display(Name = "Layer Name", Order = 8)]
    [Editable(false)]
    public string LayerName { get => jjm; set => jjm = value; }

    [Category("Structure")]
    [Display(Name = "Color Name", Order = 62)]
    [Editable(false)]
    public int ColorNumber { get => jjn; set => jjn = value; }

    [Category("Structure")]
    [Display(Name = "Ext", Order = 70)]
    [Editable(false)]
    public string Ext { get => jjo; set => jjo = value; }

    /// <summary>
    /// Objects start visible, unlocked and unselected, with empty handle, line type and layer
    /// names; Ext stays null.
    /// </summary>
    protected CObject() {
        _isVisible = true;
        jjk = string.Empty;
        jjl = string.Empty;
        jjm = string.Empty;

        // The first object built gets 0, the next 1, and so on, because Interlocked.Increment
        // returns the incremented value.
        ID = UpdateSia();
    }

    /// <summary>
    /// Empty by default; overrides supply the positions that entities and symbols pass changes to.
    /// </summary>
    public virtual IEnumerable<CPosition> Positions() { yield break; }

    public virtual IEnumerable<CPosition> GradingPositions() { yield break; }

    /// <summary>
    /// No grading position by default, whatever the id.
    /// </summary>
    public virtual CPosition GetGradingPosition(int id) => null;

    static int UpdateSia() => Interlocked.Increment(ref jjp) - 1;

    /// <summary>
    /// For example, ID 5 on a CEdge gives "5, Edge".
    /// </summary>
    public override string ToString() => $"{ID}, {Name}";

    internal enum ChangeKind { Visibility, Lock, Selection, Activity, Refresh }

    /// <summary>Drawn highlighted (picked) or hovered; the view sets these.</summary>
    public bool IsHighlighted { get; set; }

    public bool IsHovered { get; set; }

    /// <summary>
    /// Only a shown object holds a lock.
    /// </summary>
    bool IsShadow() => _isVisible;

    /// <summary>
    /// A locked layer locks what stands on it.
    /// </summary>
    bool IsInsisted => Layer?.IsLocked == true;
}
