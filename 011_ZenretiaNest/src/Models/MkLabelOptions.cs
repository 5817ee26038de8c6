namespace Zenretia.Nest.Models
{
	public class MkLabelOptions
	{
		public bool ShowPieceName { get; set; } = true;
		public bool ShowSizeName { get; set; } = true;
		public bool ShowMaterial { get; set; } = true;
		public bool ShowQuantity { get; set; } = true;
		public bool RemoveEmptyLines { get; set; } = true;
	}
}
