namespace Zenretia.Nest
{
    class PrintSpec
    {
        public string Label { get; set; } = "";
        public string MarkerName { get; set; }
        public string Material { get; set; }
        public string Margin { get; set; }
        public string Width { get; set; }
        public string TotalLength { get; set; }
        public string Caption { get; set; }
        public string Hint { get; set; }
        public string Note { get; set; }
        public string SizeBundle { get; set; }
        public string Utilization { get; set; }
        public string Consumption { get; set; }
        public string Quantity { get; set; }
    }
}
