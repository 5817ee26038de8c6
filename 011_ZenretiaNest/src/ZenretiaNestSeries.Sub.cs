internal sealed record PartIdentity(string Name, int Width, int Height, int Spacing, bool Flipped);
