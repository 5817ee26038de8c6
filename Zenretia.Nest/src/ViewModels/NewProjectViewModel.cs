using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Wizard;

using ReactiveUI;
using ReactiveUI.SourceGenerators;

using System.Linq;
using System.Windows;

using Zenretia.CAD.IO;
using Zenretia.CAD.Models;
using Zenretia.Interface;
using Zenretia.Nest.Configurations;
using Zenretia.Nest.IO;
using Zenretia.Windows;


using LanguageSettings = Zenretia.Nest.Configurations.LanguageSettings;

namespace Zenretia.Nest.ViewModels;

public partial class MarkerInfo : ReactiveObject
{
    public MarkerInfo(string name, string material, string[] sizes, string sampleSize)
    {
        Name = name;
        Material = material;
        Width = 150;

        SizeBundle = new(sizes.Select((b) => new SizeBundleInfo(b, 1, b == sampleSize)));
        SizeGroups = [];
    }

    [Reactive] public partial string Name { get; set; }
    [Reactive] public partial string Material { get; set; }
    [Reactive] public partial double? Width { get; set; }

    public CCollection<SizeBundleInfo> SizeBundle { get; init; }

    public CCollection<SizeGroupInfo> SizeGroups { get; init; }
}

public partial class NewProjectViewModel : ReactiveObject, IContext, IWindowPlacement
{
    public NewProjectViewModel(IDialogService dialogService)
    {
        dialogService_ = dialogService;
        SelectFile = new SelectFileControlViewModel(dialogService);
    }

    private IDialogService dialogService_ { get; }

    public SelectFileControlViewModel SelectFile { get; }

    [Reactive] public partial PatternEditControlViewModel? PatternEdit { get; set; }

    [Reactive] public partial NewMarkerControlViewModel? NewMarker { get; set; }

    public CStyleData? StyleData => SelectFile.Design?.StyleData;

    public List<List<CPiece>> Pieces(string material) => SelectFile.PatternEdit!.Pieces(material);

    public List<string> Materials
    {
        get
        {
            var materials = StringLookup.Get("", 40).Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries).ToList();

            var list = SelectFile.PatternEdit!.PieceInfos.Where((b) => !b.Sample.PieceData.Exclude).Select(b => b.Material).Distinct().ToList();

            materials.RemoveAll((b) => !list.Contains(b));
            materials.AddRange(list.Where((b) => !materials.Contains(b)));

            return materials.ToList();
        }
    }

    public List<MarkerInfo> Markers => NewMarker!.Markers.Where(b => b.SizeBundle.Any((b) => b.Total != 0)).ToList();

    [ReactiveCommand]
    public void Apply(Window window)
    {
        if (NewMarker is null || NewMarker.Markers.All((b) => b.SizeBundle.All((b) => b.Total == 0)))
            return;

        window.DialogResult = true;
    }

    [ReactiveCommand]
    public void SelectedPageChanged(Wizard wizard)
    {
        switch (5)
        {
            case var _ when wizard.SelectedPageIndex == 1:
                {
                    if (StyleData is null)
                        return;

                    PatternEdit = SelectFile.PatternEdit;
                    break;
                }
            case var _ when wizard.SelectedPageIndex == 3:
                {
                    if (SelectFile.Design is null)
                        return;

                    using (var cursor = new WaitCursor())
                    {
                        var folder = StringLookup.Get("", 19);
                        if (string.IsNullOrEmpty(folder)) folder = StringLookup.Get("", 21);

                        var piecesByMaterials = SelectFile.Design.Pieces;

                        if (NewMarker is null)
                            NewMarker = new NewMarkerControlViewModel();

                        NewMarker!.Update(SelectFile.MarkerName, [.. Materials]);
                    }

                    break;
                }
            default:
                break;
        }
    }

    public bool ShowDialog()
    {
        var result = dialogService_.ShowDialog(this, Resources.Strings.New,
            resizeMode: ResizeMode.NoResize,
            size: new Size(1200, 670));

        return result.GetValueOrDefault();
    }
}
