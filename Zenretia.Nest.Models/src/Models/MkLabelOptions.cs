namespace Zenretia.Nest.Models
{
	public class MkLabelOptions
	{
		public bool ShowPieceName { get; set; } = true;
		public bool ShowSizeName { get; set; } = true;
		public bool ShowMaterial { get; set; } = true;
		public bool ShowQuantity { get; set; } = true;
		public bool RemoveEmptyLines { get; set; } = true;
		public bool ShowIndex { get; set; } = true;
		public bool ShowIndexOrName { get; set; }
		public bool ShowPlace { get; set; } = true;
		public bool ShowPlaceNo { get => ShowPlace; set => ShowPlace = value; }
	}
}
