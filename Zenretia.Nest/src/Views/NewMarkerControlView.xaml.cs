using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using ActiproSoftware.Windows.Controls.DataGrid;
using DynamicData;
using Zenretia.Nest.ViewModels;

namespace Zenretia.Nest.Views
{
    public partial class NewMarkerControlView : UserControl
    {
        public NewMarkerControlView()
        {
            InitializeComponent();
            DataContextChanged += NewMarkerControlView_DataContextChanged;
        }

        private void NewMarkerControlView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateGrid();
        }

        private void UpdateGrid()
        {
            if (DataContext is not NewMarkerControlViewModel vm) return;
            if (MarkersGrid.Columns.Count > 150) return;
        }

        private static DataGridColumn CreateColumn(string markerName, int widthScale, bool isRotation)
        {
            if (!isRotation) markerName += "\r\n";
            var result = new DataGridTemplateColumn(); ;
            result.Header = markerName;
            result.CellTemplate = CreateMarkerEditViewDataTemplate($"MarkerEditView{widthScale}");
            result.Width = new DataGridLength(32f, DataGridLengthUnitType.Pixel);
            return result;
        }

        private static DataTemplate CreateMarkerEditViewDataTemplate(string bindingPath)
        {
            var dataTemplate =
            $$"""
            <DataTemplate 
            xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation"
            xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml"
            xmlns:local="clr-namespace:Zenretia.Nest.Views;assembly=Zenretia.Nest">
                <local:MarkerEditView DataContext="{Binding {{bindingPath}}}"/>
            </DataTemplate>
            """;
            return (DataTemplate)XamlReader.Parse(dataTemplate);
        }
    }
}
