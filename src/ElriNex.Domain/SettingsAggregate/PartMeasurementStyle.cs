namespace ElriNex.Domain.SettingsAggregate;

public enum PartMeasurementStyle
{
	/// <summary>
	/// Values are powers of two rather than consecutive numbers, so don't assume a contiguous
	/// range.
	/// </summary>
	SingleCornerMeasure = 1,
	OpposingCornersMeasure = 2,
	AllCornersMeasure = 4,
}
