namespace Zenretia.CAD.Models;

/// <summary>
/// Values are implicit: OutSeam 0 through Rise 5.
/// </summary>
public enum POMGroupType
{
    OutSeam, //外裆
    Waist, //腰围
    LegOpening, //裤口
    Opening, //袖口
    InSeam, //内长
    Rise, //直裆
    Hem
}
