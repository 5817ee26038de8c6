// Stand-in for the Bars library's string resource names.
namespace ActiproSoftware.Products.Bars;

public enum SRName
{
    ToolTipTextSuffix,
    TourEndPointTitleChevronSuffix,
    TourEndPointContentChevronSuffix,
    QuickAccessToolBarToolTipSuffix,
}
