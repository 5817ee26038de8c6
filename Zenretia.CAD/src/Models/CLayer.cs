using SkiaSharp;


using Zenretia.CAD.Painting;

using ADisplayFormatAttribute = System.ComponentModel.DataAnnotations.DisplayFormatAttribute;

namespace Zenretia.CAD.Models;

/// <summary>
/// Represents a drawing layer that can hold a number of drawing objects on a <see cref="Drawing.CDrawing"/>
/// </summary>
public class CLayer : NotifyBase
{
	private string m_layerName;
	private CLayerType m_type;
	private SKColor m_color;
	private bool m_isVisible;
	private bool m_isLocked;
	private SKColor m_lightColor;
	private SKColor m_darkColor;

	/// <summary>
	/// Gets or sets the name of the layer
	/// </summary>
	public string LayerName { get => m_layerName; set => m_layerName = value; }

	/// <summary>
	/// Gets or sets the type of the layer
	/// </summary>
	public CLayerType Type { get => m_type; set => m_type = value; }

	/// <summary>
	/// The kind of path the layer holds: internal lines are cut into the piece, internal cut-outs cut out of it.
	/// </summary>
	public CPathType PathType => m_type switch
	{
		CLayerType.InternalLine => CPathType.Cut,
		CLayerType.InternalCut => CPathType.InnerCut,
		_ => CPathType.Path,
	};

	/// <summary>
	/// Gets or sets the color of the layer
	/// </summary>
	public SKColor Color { get => m_color; set => SetProperty(ref m_color, value); }

	/// <summary>
	/// Gets or sets the toggle of layer visibility
	/// </summary>
	public bool IsVisible { get => m_isVisible; set => SetProperty(ref m_isVisible, value); }

	/// <summary>
	/// Gets or sets the toggle of layer lock
	/// </summary>
	public bool IsLocked { get => m_isLocked; set => SetProperty(ref m_isLocked, value); }

	/// <summary>
	/// Gets or sets the default color of the layer on Light Theme
	/// </summary>
	public SKColor LightColor { get => m_lightColor; set => m_lightColor = value; }

	/// <summary>
	/// Gets or sets the default color of the layer on Dark Theme
	/// </summary>
	public SKColor DarkColor { get => m_darkColor; set => m_darkColor = value; }

	/// <summary>
	/// Initializes a new instance given a default theme color
	/// </summary>
	/// <param name="lightColor">
	/// The color values as an unsigned integer
	/// </param>
	/// <param name="darkColor">
	/// The color values as an unsigned integer
	/// </param>
	public CLayer(SKColor lightColor, SKColor darkColor)
	{
		m_layerName = string.Empty;
		m_color = SKColors.White;
		m_isVisible = true;

		LightColor = lightColor;
		DarkColor = darkColor;
	}

	/// <summary>
	/// Initializes a new instance with the defined type
	/// </summary>
	/// <param name="layer">
	/// The layer copy source
	/// </param>
	public CLayer(CLayer layer)
	{
		m_layerName = string.Empty;
		m_color = SKColors.White;
		m_isVisible = true;

		this.LayerName = layer.LayerName;
		this.Type = layer.Type;
		this.Color = layer.Color;
		this.IsVisible = layer.IsVisible;
		this.IsLocked = layer.IsLocked;
		this.LightColor = layer.LightColor;
		this.DarkColor = layer.DarkColor;
	}

	/// <summary>
	/// Copies the layer to the specified layer
	/// </summary>
	/// <param name="layer">
	/// The layer copy destination
	/// </param>
	public void Copy(CLayer layer)
	{
		layer.Type = this.Type;
		layer.LayerName = this.LayerName;
		layer.Color = this.Color;
		layer.IsVisible = this.IsVisible;
		layer.IsLocked = this.IsLocked;
		layer.LightColor = this.LightColor;
		layer.DarkColor = this.DarkColor;
	}

	/// <summary>
	/// Compares two layers if its type is equal to the specified type
	/// </summary>
	/// <param name="left">
	/// The left layer to compare</param>
	/// <param name="right">
	/// The right layer type to compare
	/// </param>
	/// <returns>
	/// true if the left layer type is equal to the right layer type; otherwise, false
	/// </returns>
	public static bool operator ==(CLayer left, CLayerType right) => left is not null && left.Type == right;

	/// <summary>
	/// Compares two layers if its type is not equal to the specified type
	/// </summary>
	/// <param name="left">
	/// The left layer to compare</param>
	/// <param name="right">
	/// The right layer type to compare
	/// </param>
	/// <returns>
	/// true if the left layer type is not equal to the right layer type; otherwise, false
	/// </returns>
	public static bool operator !=(CLayer left, CLayerType right) => (left is not null && left.Type == right) == false;

	/// <summary>
	/// Compares the two layers if it has the same type
	/// </summary>
	/// <param name="left">
	/// The left layer to compare
	/// </param>
	/// <param name="right">
	/// The right layer to compare
	/// </param>
	/// <returns>
	/// true if the two layers are equal; otherwise, false
	/// </returns>
	public static bool operator ==(CLayer left, CLayer right) => left?.Type == right?.Type;

	/// <summary>
	/// Compares the two layers if it has the different type
	/// </summary>
	/// <param name="left">
	/// The left layer to compare
	/// </param>
	/// <param name="right">
	/// The right layer to compare
	/// </param>
	/// <returns>
	/// true if the two layers are not equal; otherwise, false
	/// </returns>
	public static bool operator !=(CLayer left, CLayer right) => (left?.Type == right?.Type) == false;

	/// <summary>
	/// Compares if the specified instance is equal to the layer
	/// </summary>
	/// <param name="obj">
	/// The object instance to compare
	/// </param>
	/// <returns>
	/// true if the specified object instance is of type <see cref="CLayer"/> and
	/// its layer type is equal to this layer; otherwise, false
	/// </returns>
	public override bool Equals(object obj) => obj is CLayer layer && layer.Type == this.Type;

	/// <summary>
	/// Returns the hash code calculated from this layer type
	/// </summary>
	/// <returns>
	/// The hash code as an unsigned integer
	/// </returns>
	public override int GetHashCode() => this.Type.GetHashCode();

	/// <summary>
	/// Gets the string representation of the layer
	/// </summary>
	/// <returns>
	/// The name of the layer
	/// </returns>
	public override string ToString() => this.LayerName;

	internal void ApplyThemeColor(CPainter painter, double scale)
	{
		if (painter.SelectedTheme.IsDarkTheme)
			this.Color = this.DarkColor;
		else
			this.Color = this.LightColor;
	}
}
