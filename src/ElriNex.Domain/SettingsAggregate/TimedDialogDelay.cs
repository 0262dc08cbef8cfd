namespace ElriNex.Domain.SettingsAggregate;

public enum TimedDialogDelay
{
	/// <summary>
	/// Ordered from shortest to longest delay.
	/// </summary>
	Quick,
	Normal,
	Slow,
	Molasses,
}
