namespace Zenretia.Nest.Models
{
	/// <summary>The fabric sheet a marker lies on: it is never narrower than the narrowest marker.</summary>
	public class MkSheet
	{
		public static MkSheet Default { get; } = new MkSheet();

		public double Width { get; } = MkConst.Default.MarkerWidthMin;
	}
}
