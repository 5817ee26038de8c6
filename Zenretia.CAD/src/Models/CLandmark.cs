using System.ComponentModel;
using System.ComponentModel.DataAnnotations;


using DisplayAttribute = System.ComponentModel.DataAnnotations.DisplayAttribute;

namespace Zenretia.CAD.Models;

/// <summary>
/// Represents a cad component that objects can snap onto
/// </summary>
[TypeConverter(typeof(ExpandableObjectConverter))]
public class CLandmark : NotifyBase
{
	/// <summary>
	/// Gets or sets the name which identifies the landmark
	/// </summary>
	[Category(nameof(Attribute))]
	[Display(Order = 0)]
	[Editable(false)]
	public string Name { get => m_name; set => SetProperty(ref m_name, value); }

	/// <summary>
	/// Gets or sets the user-specified group category of the landmark
	/// </summary>
	[Browsable(false)]
	public string Category { get => m_category; set => SetProperty(ref m_category, value); }

	/// <summary>
	/// Gets or sets the description about the landmark
	/// </summary>
	[Browsable(false)]
	public string Description { get => m_description; set => SetProperty(ref m_description, value); }

	private string m_name = string.Empty;
	private string m_category = string.Empty;
	private string m_description = string.Empty;

	/// <summary>
	/// Initializes a new instance of a landmark with empty values
	/// </summary>
	public CLandmark() { }

	/// <summary>
	/// Initializes a new instance of a landmark using the specified name
	/// </summary>
	/// <param name="name">
	/// The name of the landmark
	/// </param>
	public CLandmark(string name) { Name = name; }

	/// <summary>
	/// Initializes a new instance of a landmark using the specified group name and description
	/// </summary>
	/// <param name="category">
	/// The group name of the landmark
	/// </param>
	/// <param name="description">
	/// The description about the landmark
	/// </param>
	public CLandmark(string category, string name, string description)
	{
		Category = category;
		Name = name;
		Description = description;
	}

	/// <summary>
	/// Gets the string representation of the landmark
	/// </summary>
	/// <returns>
	/// The name of the landmark
	/// </returns>
	public override string ToString() => $"{Name}: #{this.GetType().Name}";
}
