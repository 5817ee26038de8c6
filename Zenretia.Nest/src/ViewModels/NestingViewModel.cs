using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Windows;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Zenretia.Nest.Models;
using Zenretia.Nest.Operations;
using Zenretia.Nest.Views;
using Zenretia.Nesting.Swarm;
using Zenretia.Nest.Models.Nesting;
using Zenretia.Nest.Models.Swarms;
using Zenretia.Nest.Models.Swarms.Managements;
using Zenretia.SystemEx;

namespace Zenretia.Nest.ViewModels
{
    /// <summary>
    /// ネスティング（自動配置計算）機能のビューモデル
    /// </summary>
    public partial class NestingViewModel : ReactiveObject
    {
        private readonly MainViewModel mainViewModel;
        private readonly WorkspaceViewModel workspaceViewModel;

        MainViewModel Main => mainViewModel;
        WorkspaceViewModel Workspace => workspaceViewModel;

        MkProject Project => Workspace.Project;
        UndoHistory History => Workspace.History;

        public StackViewModel Stack => Workspace.Stack;
        public LayoutViewModel Layout => Workspace.Layout;

        /// <summary>
        /// 自動配置計算の処理中かどうか
        /// </summary>
        [Reactive]
        public partial bool IsBusy { get; internal set; }

        /// <summary>
        /// ネスティング処理の停止中かどうか
        /// </summary>
        [Reactive]
        public partial bool IsNestingStopping { get; internal set; }

        [Reactive]
        public partial bool IsSwarmInitializing { get; internal set; }

        /// <summary>
        /// ネスティング進捗中の結果を表示するかどうか
        /// </summary>
        [Reactive]
        public partial bool ShowProgressResult { get; set; }

        /// <summary>
        /// ネスティングの計算開始可否判定条件（当インスタンスが利用中でない）
        /// </summary>
        public IObservable<bool> CanStart => Main.NestingActivity.WhenAnyValue(t => t.IsBusy)
            .CombineLatest(this.WhenAnyValue(x => x.IsNestingStopping), (b, i) => !b && !i);

        internal void BeginBusy ( bool approximateTime )
        {
            Main.NestingActivity.Enter();
            try
            {
                IsBusy = true;
                IsSwarmInitializing = approximateTime;
            }
            catch
            {
                Main.NestingActivity.Exit();
                throw;
            }
        }

        internal void EndBusy ()
        {
            try
            {
                IsBusy = false;
                IsSwarmInitializing = false;
            }
            finally
            {
                Main.NestingActivity.Exit();
            }
        }

        /// <summary>
        /// ネスティングの計算中断可否判定条件
        /// </summary>
        public IObservable<bool> CanStop => this.WhenAnyValue(x => x.IsBusy, x => x.IsNestingStopping, x => x.IsSwarmInitializing, IsStoppable)
            .Select(flag => flag);

        [Reactive]
        public partial NestingOptionsViewModel Options { get; private set; }

        public NestingWeightsViewModel Weights { get; }

        public NestingResultViewModel Result { get; }

        CancellationTokenSource? cancellationSource;

        /// <summary>
        /// ネスティング結果の適用回数
        /// </summary>
        public int ApplyResultCount { get; private set; }

        readonly SwarmNestingProvider swarmProvider = new ();
        readonly SwarmInputBuilder swarmInputBuilder = new ();
        readonly ReadOnlyMemory<string> retainedNames = new(new[] { "●", "●" });
        readonly Dictionary<int, SwarmPhaseSolverContext> solverContextsByPhase = new ();
        SwarmPhaseSolutionSnapshot? latestSnapshot;
        readonly object syncLock = new ();
        int? lastPhaseIndex;
        readonly Stopwatch elapsedTimer = new ();
        IDisposable? pollingSubscription;

        public NestingViewModel ( MainViewModel main, WorkspaceViewModel work )
        {
            this.mainViewModel = main;
            this.workspaceViewModel = work;

            Options = new ();
            Weights = new ();
            Result = new ();

            LoadFromSettings();

            Weights.IsLegacyEngine = Options.EngineType is NestingEngineTypes.NFP;
            Options.WhenAnyValue(x => x.UseNfpEngine).Subscribe(UpdateEngineFlag);
            Options.WhenAnyValue(x => x.UseNfpEngine).Subscribe(SyncSelectedMarker);
        }

        /// <summary>
        /// シリアライズの結果を設定インスタンスへ反映する。
        /// </summary>
        void LoadFromSettings ()
        {
            this.Options.MetalSheetStock = Settings.Default.MetalSheetStock;
            this.Options.MaximumMetalSheetStock = Settings.Default.MaximumMetalSheetStock;
            this.Options.NestQuality = Settings.Default.NestQuality;
            this.Options.LandingAllowance = Settings.Default.LandingAllowance;
            this.Options.BurnAllowance = Settings.Default.BurnAllowance;
            this.Options.PartSpacing = (int)(Settings.Default.PartSpacing * 2d);
            this.Options.UseDynamicQuality = Settings.Default.UseDynamicQuality;
            this.Options.TargetAreaRatio = Settings.Default.TargetAreaRatio;

            this.Options.NfpType = NestingEngineTypes.NFP;
        }

        /// <summary>
        /// シリアライズのためのインスタンスへ、設定値を反映する。
        /// </summary>
        void SaveToSettings ()
        {
            Settings.Default.MetalSheetStock = this.Options.MetalSheetStock;
            Settings.Default.MaximumMetalSheetStock = this.Options.MaximumMetalSheetStock;
            Settings.Default.NestQuality = this.Options.NestQuality;
            Settings.Default.LandingAllowance = this.Options.LandingAllowance;
            Settings.Default.BurnAllowance = this.Options.BurnAllowance;
            Settings.Default.PartSpacing = this.Options.PartSpacing / 2d;
            Settings.Default.UseDynamicQuality = this.Options.UseDynamicQuality;
            Settings.Default.TargetAreaRatio = this.Options.TargetAreaRatio.GetValueOrDefault();
        }

        /// <summary>
        /// ネスティング対象アイテムの数を取得する。
        /// </summary>
        /// <remarks>
        /// 判定は配置候補ではなく、上書き対象レイアウト上の <see cref="MkPart.IsEnabled"/> によって行う。
        /// </remarks>
        int CountParts ()
        {
            var parts = Workspace.Marker
                .GetParts();

            return parts.Count(p => p.IsEnabled);
        }

        /// <summary>
        /// ネスティング処理開始前に、マーカーより大きいアイテムが含まれる場合に続行を確認する
        /// </summary>
        /// <returns>ネスティング処理を続行する場合、真</returns>
        bool ConfirmParts ( IReadOnlyCollection<MkPart> partsForNesting )
        {
            bool containsLarger = partsForNesting.Any(IsPartLargerThanMarker);

            if (!containsLarger)
                return true;

            return MessageBox.Show(Resources.Strings.NestingWillRemoveNoConditionItems, Resources.Strings.AutoNest, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK;
        }

        [ReactiveCommand(CanExecute = nameof(CanStart))]
        public void Start ()
        {
            if (Project is null)
                throw new InvalidOperationException();

            var dlg = new NestingDialog
            {
                DataContext = new NestingDialogViewModel(Project, Options),
                Title = Resources.Strings.AutoNest,
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            if (dlg.ShowDialog() != true) return;
            if (Main.NestingActivity.IsBusy) return;
            if (Options.EngineType is NestingEngineTypes.NFP)
            {
                LegacyStartCore(false);
                return;
            }
            StartLocalNesting(false);
        }

        [ReactiveCommand(CanExecute = nameof(CanStart))]
        public void StartAll ()
        {
            if (Project is null)
                throw new InvalidOperationException();

            var dlg = new NestingDialog
            {
                DataContext = new NestingDialogViewModel(Project, Options),
                Title = Resources.Strings.NestingStartAllCaption,
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            if (dlg.ShowDialog() != true) return;
            if (Main.NestingActivity.IsBusy) return;
            if (Options.EngineType is NestingEngineTypes.NFP)
            {
                LegacyStartCore(true);
                return;
            }
            StartLocalNesting(true);
        }
    }
}
