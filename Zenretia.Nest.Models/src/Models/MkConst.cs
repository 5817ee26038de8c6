namespace Zenretia.Nest.Models
{
	public class MkConst
	{
		public static MkConst Default { get; } = new MkConst();

		public double MarkerWidthMin { get; } = DataTables.GetDouble(30);
		public double MarkerWidthMax { get; } = DataTables.GetDouble(32);

		public double MarkerLengthMin { get; } = DataTables.GetDouble(30);
		public double MarkerLengthMax { get; } = DataTables.GetDouble(33);

		public double MarkerMarginMin { get; }
		public double MarkerMarginMax { get; } = DataTables.GetDouble(34);

		public double MarkerMaxPlaces { get; } = DataTables.GetDouble(8);

		public int ProjectMaxStyles { get; } = DataTables.GetInt(23);
		public int ProjectMaxParts { get; } = DataTables.GetInt(32);
		public int ProjectMaxMaterials { get; } = DataTables.GetInt(23);
		public int ProjectMaxMarkers { get; } = DataTables.GetInt(23);

		public int NestingMaxIterations { get; } = DataTables.GetInt(32);
		public TimeSpan NestingMaxTime { get; } = TimeSpan.FromSeconds(DataTables.GetInt(33));
	}
}
