using SkiaSharp;


using Zenretia.CAD.Painting;

namespace Zenretia.CAD.Models;

/// <summary>
/// Maintains group of drawing layers
/// </summary>
public class CLayerGroup : NotifyBase
{
	/// <summary>
	/// Represents the event delegate for when a layer is changed on the <see cref="CLayerGroup"/>
	/// </summary>
	/// <param name="args">
	/// The parameters for the event containing the source layer and its property that changed
	/// </param>
	public delegate void LayerChangedEventHandler(LayerChangedEventArgs args);

	private Dictionary<CLayerType, CLayer> m_layers;
	private static CLayerGroup m_active;
	/// <summary>
	/// Represents the event that will be raised when a layer has changed
	/// </summary>
	public static event LayerChangedEventHandler LayerChanged;

	/// <summary>
	/// Gets the shared object instance of the <see cref="CLayerGroup"/> class
	/// </summary>
	public static CLayerGroup Instance => m_active ?? (m_active = new());

	/// <summary>
	/// Gets an enumerable value for the layers in this group
	/// </summary>
	public IEnumerable<CLayer> Layers => m_layers.Values;

	/// <summary>
	/// Gets the copy of the basic layer 
	/// </summary>
	public CLayer BaseLayer { get; }

	/// <summary>
	/// Gets the copy of the internal lines layer 
	/// </summary>
	/// <remarks>
	/// The internal lines are displayed as dash-lines
	/// </remarks>
	public CLayer InternalLineLayer { get; }

	/// <summary>
	/// Gets the copy of the boundary layer 
	/// </summary>
	/// <remarks>
	/// The boundaries are displayed as solid-lines
	/// </remarks>
	public CLayer BoundaryLayer { get; }

	/// <summary>
	/// Gets the copy of the locked seam layer 
	/// </summary>
	public CLayer LockedSeamLayer { get; }

	/// <summary>
	/// Gets the copy of the unlocked seam layer 
	/// </summary>
	public CLayer UnlockedSeamLayer { get; }

	/// <summary>
	/// Gets the copy of the grain layer 
	/// </summary>
	public CLayer GrainLayer { get; }

	/// <summary>
	/// Gets the copy of the sew layer 
	/// </summary>
	public CLayer SewLayer { get; }

	/// <summary>
	/// Gets the drawing layer instance of the specified type
	/// </summary>
	public CLayer this[CLayerType? type] => type.HasValue && m_layers.TryGetValue(type.Value, out CLayer layer) ? layer : null;

	/// <summary>
	/// Gets the drawing layer instance of the specified type
	/// </summary>
	public CLayer this[CLayerType type] => m_layers.TryGetValue(type, out CLayer layer) ? layer : m_layers[CLayerType.BaseLayer];

	/// <summary>
	/// Initializes a new instance of the class along with its default layers
	/// </summary>
	private CLayerGroup()
	{
		m_layers = new();

		this.AddLayer(CLayerType.BaseLayer);
		this.AddLayer(CLayerType.BoundaryLayer, isVisible: true);

		this.AddLayer(CLayerType.GrainLayer, isLocked: true);
		this.AddLayer(CLayerType.InternalLineLayer);

		this.AddLayer(CLayerType.LockedSeamLayer, SKColor.Parse("FFF9FFB8"), SKColor.Parse("FFF9FFB8"), isLocked: true);
		this.AddLayer(CLayerType.UnlockedSeamLayer, SKColor.Parse("FFF9FFB8"), SKColor.Parse("FFF9FFB8"));

		this.AddLayer(CLayerType.DotLinedSewLayer);
		this.AddLayer(CLayerType.DottedSewLayer);

		this.AddLayer(CLayerType.HeightLayer, SKColor.Parse("FFEAEAEA"), SKColor.Parse("FFEAEAEA"));
		this.AddLayer(CLayerType.SeamAllowanceLayer, SKColor.Parse("FFFFFF00"), SKColor.Parse("FFFFFF00"), isVisible: true);

		this.AddLayer(CLayerType.TimestampLayer);
		this.AddLayer(CLayerType.UsernameLayer);

		this.AddLayer(CLayerType.FourthLayer, isVisible: true);
		this.AddLayer(CLayerType.FifthLayer, SKColor.Parse("FFFF00FF"), SKColor.Parse("FF616161"));

		this.AddLayer(CLayerType.NotchLayer);
		this.AddLayer(CLayerType.DrillHoleLayer);

		this.AddLayer(CLayerType.DateLayer);
		this.AddLayer(CLayerType.PatternNameLayer, SKColor.Parse("FFEAEAEA"), SKColor.Parse("FFEAEAEA"));

		this.AddLayer(CLayerType.TextLayer);
		this.AddLayer(CLayerType.LandmarkLayer, SKColor.Parse("FF00FF00"), SKColor.Parse("FF00FF00"), isLocked: true);

		this.AddLayer(CLayerType.RulerLayer, isVisible: true);
		this.AddLayer(CLayerType.RulerTextLayer);

		this.AddLayer(CLayerType.LandmarkTextLayer, SKColor.Parse("FF00FF00"), SKColor.Parse("FF00FF00"), isLocked: true);

		this.BaseLayer = m_layers[CLayerType.BaseLayer];

		this.InternalLineLayer = m_layers[CLayerType.InternalLineLayer];
		this.BoundaryLayer = m_layers[CLayerType.BoundaryLayer];

		this.LockedSeamLayer = m_layers[CLayerType.LockedSeamLayer];
		this.UnlockedSeamLayer = m_layers[CLayerType.UnlockedSeamLayer];
		this.GrainLayer = m_layers[CLayerType.GrainLayer];
		this.SewLayer = m_layers[CLayerType.DottedSewLayer];

		foreach (CLayer layer in this.Layers)
			layer.PropertyChanged += (s, e) => LayerChanged?.Invoke(new((CLayer)s, e.PropertyName, Enum.Parse<LayerUpdateProperty>(e.PropertyName)));
	}

	private void AddLayer(CLayerType type, SKColor? lightColor = null, SKColor? darkColor = null, bool isVisible = true, bool isLocked = false)
	{
		var _lightColor = lightColor ?? SKColors.Black;
		if (lightColor is null)
		{
			_lightColor = SKColors.Black;
			lightColor = _lightColor;
		}

		var _darkColor = darkColor ?? SKColors.White;
		if (darkColor is null)
		{
			_darkColor = SKColors.White;
			darkColor = _darkColor;
		}

		CLayer layer = new(lightColor!.Value, darkColor!.Value)
		{
			LayerName = type.ToString(),
			IsVisible = isVisible,
			IsLocked = isLocked,
			Type = type,
		};

		m_layers[type] = layer;
	}

	/// <summary>
	/// Updates the style for each layers using the specified painter
	/// </summary>
	/// <param name="painter">
	/// The painter to use to instantiate the paints for the layers
	/// </param>
	public static void UpdateLayerPaints(CPainter painter, double scale)
	{
		foreach (var layer in CLayerGroup.Instance.Layers)
			layer.ApplyThemeColor(painter, scale);
	}
}
