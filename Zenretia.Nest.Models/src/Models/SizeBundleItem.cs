namespace Zenretia.Nest.Models;
public class SizeBundleItem(int total, int normal, int reverse)
{
    public int Total { get; set; } = total;
    public int Normal { get; set; } = normal;
    public int Reverse { get; set; } = reverse;
    public int Count => Total;
    public int Quantity => Total;
    public int Division => Total;
    public int BundleSize => Normal;
    public int PartialBundleSize => Reverse;
    public int NormalCount => Normal;
    public int ReverseCount => Reverse;
}
