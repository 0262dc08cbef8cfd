/*
 * Two measuring units, MM and Inches, offered as named values.
 */
namespace ElriNex.Domain.CommonValueObjects;

public enum MeasuringUnits
{
    MM,
    Inches,
}
