internal sealed record PartIdentity(string SizeLabel, int Division, int BundleSize, int PartialBundleSize, bool SizeNumber);
