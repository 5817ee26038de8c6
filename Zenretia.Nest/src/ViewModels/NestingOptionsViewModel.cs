using System;
using System.Linq;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Zenretia.Nest.Models.Nesting;
using Zenretia.UI.ViewModels;

namespace Zenretia.Nest.ViewModels;

public partial class NestingOptionsViewModel : ReactiveObject
{
    public NestingOptionsViewModel()
    {
        this.WhenAnyValue(x => x.UseNfpEngine).Subscribe(OnEngineTypeChanged);
        this.WhenAnyValue(x => x.UseMaxTime).Subscribe(OnUseMaxTimeChanged);
        this.WhenAnyValue(x => x.UseMaxIteration).Subscribe(OnUseMaxIterationChanged);
        this.WhenAnyValue(x => x.UseTargetEfficiency).Subscribe(OnUseTargetEfficiencyChanged);
        this.WhenAnyValue(x => x.TargetEfficiency).Subscribe(OnTargetEfficiencyChanged);
    }

    [Reactive]
    public partial bool UseNfpEngine { get; set; }

    public NestingEngineTypes EngineType
    {
        get => UseNfpEngine switch
        {
            true => NestingEngineTypes.NFP,
            _ => NestingEngineTypes.Swarm
        };
        set => UseNfpEngine = (value == NestingEngineTypes.NFP);
    }

    public string EngineName => UseNfpEngine switch
    {
        true => "NFP",
        _ => "GA"
    };

    [Reactive]
    public partial bool UseMaxTime { get; set; }

    public Selection<int> MaxTime { get; } = new(Enumerable.Range(1, 60)) { SelectedItem = 10 };

    [Reactive]
    public partial bool UseMaxIteration { get; set; }

    public Selection<int> Iteration { get; } = new(Enumerable.Range(1, 200)) { SelectedItem = 100 };

    [Reactive]
    public partial bool UseTargetEfficiency { get; set; }

    [Reactive]
    public partial int TargetEfficiency { get; set; } = 95;

    public NestingStopCriteria StopCriteria => NestingStopCriteria.Create(UseMaxTime, MaxTime.SelectedItem,
        UseTargetEfficiency, TargetEfficiency);

    public Selection<double> MutationRate { get; } = new(Enumerable.Range(0, 30).Select(a => a / 100.0))
    {
        SelectedItem = 0.1
    };

    [Reactive]
    public partial bool GroupByNesting { get; set; }

    [Reactive] public partial double? GroupSpacing { get; set; }

    public double SideFactor { get; set; }

    // Options that NestingViewModel loads from and saves to the user's settings (Settings.Default).

    public int MetalSheetStock { get; set; } = 1;

    public int MaximumMetalSheetStock { get; set; } = 1;

    public int NestQuality { get; set; } = 1;

    public double LandingAllowance { get; set; }

    public double BurnAllowance { get; set; }

    public int PartSpacing { get; set; }

    public bool UseDynamicQuality { get; set; }

    public double? TargetAreaRatio { get; set; }

    public NestingEngineTypes NfpType { get; set; }

    /// <summary>
    /// The accuracy the nesting dialog submits (it closes only with one).
    /// </summary>
    public double? Accuracy { get; set; } = 1.0;

    void OnEngineTypeChanged(bool a)
    {
        this.RaisePropertyChanged(nameof(EngineType));
        this.RaisePropertyChanged(nameof(EngineName));
    }

    void OnUseMaxTimeChanged(bool a)
    {
        if (!a)
        {
            if (!UseMaxIteration)
            {
                if (!UseTargetEfficiency)
                {
                    UseMaxTime = true;
                }
            }
        }
    }

    void OnUseMaxIterationChanged(bool a)
    {
        if (!a)
        {
            if (!UseMaxTime)
            {
                if (!UseTargetEfficiency)
                {
                    UseMaxIteration = true;
                }
            }
        }
    }

    void OnUseTargetEfficiencyChanged(bool a)
    {
        if (!a)
        {
            if (!UseMaxTime)
            {
                if (!UseMaxIteration)
                {
                    UseTargetEfficiency = true;
                }
            }
        }
    }

    void OnTargetEfficiencyChanged(int a)
    {
        if (a < 10)
        {
            TargetEfficiency = 10;
        }

        if (a > 100)
        {
            TargetEfficiency = 100;
        }
    }
}
