using System.Text.Json;

namespace Zenretia.Tests.Nest;

public class ReportTests
{
    // Two places, 100 by 40 from x = 20 and 60 by 60 from x = 200, on a 300 wide marker: 260 long, 7600 of 78000 covered.
    [Fact]
    public void TheReportHoldsTheMarkersWidthLengthSizesAndEfficiency()
    {
        var marker = ExportTests.PlacedMarker();
        var report = JsonDocument.Parse(ReportJson.SerializeToJson(ReportJson.CreateReport(marker, "id"), DateTimeOffset.UnixEpoch)).RootElement;

        Assert.Equal(300, report.GetProperty("working_fabric_width").GetProperty("mm").GetDouble());
        Assert.Equal(300 / 25.4, report.GetProperty("working_fabric_width").GetProperty("inch").GetDouble(), 9);
        Assert.Equal(260 / 914.4, report.GetProperty("marker_length_yds").GetDouble(), 9);
        Assert.Equal(760 / 78.0, report.GetProperty("efficiency_percent").GetDouble(), 9);
        Assert.Equal("Mx1", report.GetProperty("size_ratio_text").GetString());
        Assert.Equal(1, report.GetProperty("bundle_pcs").GetInt32());
        var validation = report.GetProperty("validation");
        Assert.Equal((true, false, false), (validation.GetProperty("is_complete").GetBoolean(),
            validation.GetProperty("has_overlap").GetBoolean(), validation.GetProperty("has_out_of_marker_piece").GetBoolean()));
    }
}
