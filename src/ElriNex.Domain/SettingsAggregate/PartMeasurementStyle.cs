/*
 * Styles for measuring a part's corners, with explicit values 1, 2 and 4.
 */
namespace ElriNex.Domain.SettingsAggregate;

public enum PartMeasurementStyle
{
	SingleCornerMeasure = 1,
	OpposingCornersMeasure = 2,
	AllCornersMeasure = 4,
}
