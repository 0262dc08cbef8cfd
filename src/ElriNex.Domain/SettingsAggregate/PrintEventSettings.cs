/*
 * Choices for when printing happens: never, always, by template, or on prompt.
 */
namespace ElriNex.Domain.SettingsAggregate;

public enum PrintEventSettings
{
	Never,
	Always,
	ByTemplate,
	Prompt,
}
