using DynamicData;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Input;
using Zenretia.CAD.IO;
using Zenretia.CAD.Models;
using Zenretia.Nest.Configurations;
using Zenretia.Nest.Messages;
using Zenretia.Nest.Models;
using Zenretia.Windows;
using Zenretia.Windows.Behaviors;

namespace Zenretia.Nest.ViewModels
{

    public partial class PatternEditControlViewModel : ReactiveObject
    {
        private readonly CStyleData _styleData;
        private readonly List<PieceInfo> _pieceInfos = [];
        private readonly CCollection<PieceInfo> _selectedPieceInfoList = [];
        private readonly ObservableCollection<string> _materials = [];
        private bool _canNext = true;
        private readonly bool _canEditMaterial;

        public CStyleData StyleData => _styleData;
        public List<PieceInfo> PieceInfos => _pieceInfos;

        [Reactive]
        public partial PieceInfo? SelectedPieceInfo { get; set; }

        public CCollection<PieceInfo> SelectedPieceInfoList => _selectedPieceInfoList;
        public ObservableCollection<string> Materials => _materials;
        
        public bool CanNext
        {
            get => _canNext;
            set => this.RaiseAndSetIfChanged(ref _canNext, value);
        }
        
        public bool CanEditMaterial => _canEditMaterial;
        
        public DataGridEditBehavior.IsValiedFunc CheckPieceNameFunc => CheckPieceName;

        public PatternEditControlViewModel(CDesign design)
        {
            using var Waiter = new WaitCursor();
            _styleData = design.StyleData;
            _canEditMaterial = true;
            PieceInfos.Clear();
            Materials.Clear();
            var ll = design.GetDisjointPieces();
            PieceInfos.AddRange(ll.Select(s => new PieceInfo(s.Item1, s.Item2, "")));
            SelectedPieceInfo = PieceInfos.First();
            SelectedPieceInfoList.AddRange([ SelectedPieceInfo ]);
            PieceInfos.Where(q => q.Sample.PieceData.Quantity == 0).ForEach(q => q.Sample.PieceData.Quantity = 1);
            PieceInfos.Where(q => q.Sample.CanFold).ForEach(q => q.Sample.PieceData.Fold = true);

            if (PieceInfos.All(q => string.IsNullOrEmpty(q.Material)))
            {
                PieceInfos.ForEach(q => q.Material = Resources.Strings.Fabric);
            }
            else
            {
                PieceInfos.Where(q => string.IsNullOrEmpty(q.Material)).ForEach(q => q.Material = Resources.Strings.Fabric);
            }
            
            Materials.AddRange(PieceInfos.Select(q => q.Material).Distinct());
        }

        public PatternEditControlViewModel(
            List<CPiece> pieceList,
            MkSizeBundle sizebundle,
            string material)
        {
            _canEditMaterial = false;
            pieceList.Sort((s, t) => s.Index.CompareTo(t.Index));

            var sizes = sizebundle.Items.Select(s => s.Key.Name).ToList();
            var size = sizebundle.Items.Select(s => s.Key).First(q => !string.IsNullOrEmpty(q.Name)).Name;
            var sizeIndex = sizes.IndexOf(size);

            foreach (var group in pieceList.Where(q => sizes.Contains(q.PieceData.Size)).GroupBy(q => q.PieceData.PieceName)) // take pieces by name
            {
                if (group.Any(q => q.PieceData.Size == size))
                {
                    var first = group.First(q => q.PieceData.Size == size);
                    if (first.IsSplittable && group.Count() == 1)
                    {
                        PieceInfos.Add(new PieceInfo(first, first.Split(true, true).ToList(), material));
                    }
                    else if (group.Count() == sizes.Count)
                    {
                        PieceInfos.Add(new PieceInfo(first, group.Where(q => q != first).ToList(), material));
                    }
                    else
                    {
                        var missing = sizes.Where(s => !group.Any(q => q.PieceData.Size == s));
                        var others = group.Where(q => q != first).ToList();
                        missing.ForEach(s => AddCopy(first, others, s));
                        PieceInfos.Add(new PieceInfo(first, others, material));
                    }
                }
                else
                {
                    var nearest = group.Select(q => sizes.IndexOf(q.PieceData.Size)).OrderBy(q => Math.Abs(q - sizeIndex)).First();
                    var first = group.First(q => sizes.IndexOf(q.PieceData.Size) == nearest);
                    first.PieceData.PieceName = CDesign.GetNextPieceName(pieceList, first.PieceData.PieceName + "" + first.PieceData.Size + "");
                    first.PieceData.Size = size;
                    var missing = sizes.Where(s => !group.Any(q => q.PieceData.Size == s));
                    var others = group.Where(q => q != first).ToList();
                    missing.ForEach(s => AddCopy(first, others, s));
                    PieceInfos.Add(new PieceInfo(first, others, material));
                }
            }

            SelectedPieceInfo = PieceInfos.First();
            SelectedPieceInfoList.AddRange([ SelectedPieceInfo ]);

            void AddCopy(CPiece piece, List<CPiece> pieces, string sizeName)
            {
                var copy = piece.Clone();
                copy.PieceData.Size = sizeName;
                pieces.Add(copy);
            }
        }
        
        
        //EventListeners

        public bool CheckPieceName(object obj, string bindingPath, ref string newPieceName)
        {
            newPieceName = newPieceName.Trim();
            PieceInfo? pieceInfo = obj as PieceInfo;
            if (pieceInfo is null) return false;
            if (string.IsNullOrEmpty(newPieceName)) return false;
            var name = newPieceName;
            var pieceList = PieceInfos.Where(q => q != pieceInfo).Select(q => q.Sample.PieceData.PieceName);
            if (pieceList.Any(q => q == name))
            {
                NotificationHelper.ShowError(Resources.Strings.DuplicatedName, Resources.Strings.Error);
                return false;
            }
            return true;
        }

        public List<List<CPiece>> Pieces(string material)
        {
            var veiw = new List<List<CPiece>>();
            if(material is null)
            {
                PieceInfos.ForEach(s => { s.Pieces.ForEach(p => CopyPiece(s, p)); veiw.Add([ s.Sample, .. s.Pieces ]); });
            }
            else
            {
                var mat = new CMaterial(material);
                PieceInfos.Where(q => q.Material == material).ForEach(s => { s.Sample.PieceData.Material = mat; s.Pieces.ForEach(p => CopyPiece(s, p)); veiw.Add([ s.Sample, .. s.Pieces ]); });
            }

            return veiw;
        }

        private static void CopyPiece(PieceInfo source, CPiece target)
        {
            var data = source.Sample.PieceData;
            target.PieceData.PieceName = data.PieceName;
            target.PieceData.Material = data.Material;
            target.PieceData.Quantity = data.Quantity;
            target.PieceData.Flip = data.Flip;
            target.PieceData.Fold = data.Fold;
            target.PieceData.Rotation = data.Rotation;
            target.PieceData.Exclude = data.Exclude;
        }

        #region ReactiveCommands

        [ReactiveCommand]
        public void MaterialFocus(DataGridCell cell)
        {
            if (cell.DataContext is not PieceInfo s) return;
            if (SelectedPieceInfoList.Contains(s)) return;
            SelectedPieceInfoList.Clear();
            SelectedPieceInfo = s;
        }
        
        [ReactiveCommand]
        public void MaterialChanged(PieceInfo p)
        {
            var mat = p.Material;
            mat = mat?.Trim();
            if (string.IsNullOrEmpty(mat)) mat = Resources.Strings.Fabric;
            SelectedPieceInfoList.ForEach(s => s.Material = mat);
            if (Materials.Any(q => q == mat) == false)
            {
                Materials.Add(mat);
            }
            var used = PieceInfos.GroupBy(q => q.Material).Select(q => q.Key).ToList();
            Materials.RemoveMany(Materials.Where(q => used.Contains(q) == false));
        }

        [ReactiveCommand]
        public void QuantityChanged(PieceInfo p)
        {
            SelectedPieceInfoList.Where(q => q != p).ForEach(q => q.Sample.PieceData.Quantity = p.Sample.PieceData.Quantity);
            CanNext = PieceInfos.Select(q => q.Sample.PieceData.Exclude).Any(q => q == false);

        }

        [ReactiveCommand]
        public void FlipChanged(PieceInfo p)
        {
            SelectedPieceInfoList.Where(q => q != p).ForEach(s => s.Sample.PieceData.Flip = p.Sample.PieceData.Flip);
        }

        [ReactiveCommand]
        public void FoldChanged(PieceInfo p)
        {
            SelectedPieceInfoList.Where(q => q != p && q.Sample.CanFold).ForEach(s => s.Sample.PieceData.Fold = p.Sample.PieceData.Fold);
        }

        [ReactiveCommand]
        public void RotationChanged(PieceInfo p)
        {
            SelectedPieceInfoList.Where(q => q != p).ForEach(s => s.Sample.PieceData.Rotation = p.Sample.PieceData.Rotation);
        }

        [ReactiveCommand]
        public void ExcludeChanged(PieceInfo p)
        {
            SelectedPieceInfoList.Where(q => q != p).ForEach(s => s.Sample.PieceData.Exclude = p.Sample.PieceData.Exclude);
            CanNext = PieceInfos.Select(q => q.Sample.PieceData.Exclude).Any(q => q == false);
        }
        #endregion
    }
}
