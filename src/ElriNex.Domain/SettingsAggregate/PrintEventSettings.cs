namespace ElriNex.Domain.SettingsAggregate;

public enum PrintEventSettings
{
	/// <summary>
	/// Decides whether a print happens; ByTemplate defers to the template.
	/// </summary>
	Never,
	Always,
	ByTemplate,
	Prompt,
}
