using System.Linq;
using ReactiveUI;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.ViewModels;

public partial class NestingViewModel : ReactiveObject
{
    private sealed partial class NestingRunState2
    {
        internal void Report()
        {
            Owner.Progress.Timer.Stop();
            Owner.MarkerView.Canvas.InvalidateVisual();
            Owner.ResultView.Canvas.InvalidateVisual();
            Marker.Refresh();
            Owner.NestingResult.ElapsedTime = Clock.Elapsed;
            Owner.NestingResult.Progress = 0;
            
            Owner.NestingResult.Efficiency = Solution == null ? 0 : Solution.Efficiency;
            Owner.NestingResult.UsedLength = Solution == null ? 0 : Solution.UsedLength + Marker.Margin;
            Owner.NestingResult.Generation = Index;
            Owner.NestingResult.PlacedCount = Marker == null
                ? 0
                : Marker.NestParts.Count(DelegateCache.Instance.IsPartSelectableB);
            Owner.NestingResult.PartQuantity = Marker == null
                ? 0
                : Marker.Parts.Where(DelegateCache.Instance.IsPartFixedStateC).Sum(DelegateCache.Instance.GetPartRank);
            Owner.NestingResult.UnplacedCount = Marker == null
                ? 0
                : Marker.NestParts.Count(DelegateCache.Instance.IsPartMovableC);
            Owner.Notices.Refresh();
        }
    }
}
