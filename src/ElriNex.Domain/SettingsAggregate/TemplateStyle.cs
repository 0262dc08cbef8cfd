namespace ElriNex.Domain.SettingsAggregate;

public enum TemplateStyle
{
	/// <summary>
	/// Selects between single-order and multi-order templates.
	/// </summary>
	SO,
	MO,
}
