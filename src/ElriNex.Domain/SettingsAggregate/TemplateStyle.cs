/*
 * Two template styles, SO and MO, offered as named values.
 */
namespace ElriNex.Domain.SettingsAggregate;

public enum TemplateStyle
{
	SO,
	MO,
}
