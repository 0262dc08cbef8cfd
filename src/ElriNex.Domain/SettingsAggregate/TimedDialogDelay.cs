/*
 * Four named delay lengths for timed dialogs, from Quick up to Molasses.
 */
namespace ElriNex.Domain.SettingsAggregate;

public enum TimedDialogDelay
{
	Quick,
	Normal,
	Slow,
	Molasses,
}
