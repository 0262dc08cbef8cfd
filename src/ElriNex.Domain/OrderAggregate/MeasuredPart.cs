/*
 * Records one measurement of a piece, fixed at construction. It holds the measured sizes, angle
 * and out-of-square, whether the piece was measured rotated or by hand, the per-dimension in-spec
 * flags and errors, the time, the instance number and the operator's name. The main window counts
 * a line item's parts for its Quantity Measured column.
 */
namespace ElriNex.Domain.OrderAggregate;

/// <summary>
/// One measurement of one piece of a line item, with its in-spec flags and errors as the station
/// found them.
/// </summary>
public sealed class MeasuredPart(
    double Width, double Height, double Thickness, double Angle, double OutOfSquare, bool PartMeasuredRotated,
    bool WidthInSpec, bool HeightInSpec, bool ThicknessInSpec, bool AngleInSpec, bool OutOfSquareInSpec,
    double WidthError, double HeightError, double ThicknessError, double AngleError, double OutOfSquareError,
    DateTime MeasuredTime, int PartInstanceNumber, bool ManuallyMeasured, string MeasuredByOperator)
{
    /// <summary>
    /// Properties copy the constructor parameters once; nothing here derives the in-spec flags from
    /// the errors.
    /// </summary>
    public double Width { get; } = Width;
    public double Height { get; } = Height;
    public double Thickness { get; } = Thickness;
    public double Angle { get; } = Angle;
    public double OutOfSquare { get; } = OutOfSquare;
    public bool PartMeasuredRotated { get; } = PartMeasuredRotated;
    public bool WidthInSpec { get; } = WidthInSpec;
    public bool HeightInSpec { get; } = HeightInSpec;
    public bool ThicknessInSpec { get; } = ThicknessInSpec;
    public bool AngleInSpec { get; } = AngleInSpec;
    public bool OutOfSquareInSpec { get; } = OutOfSquareInSpec;
    public double WidthError { get; } = WidthError;
    public double HeightError { get; } = HeightError;
    public double ThicknessError { get; } = ThicknessError;
    public double AngleError { get; } = AngleError;
    public double OutOfSquareError { get; } = OutOfSquareError;
    public DateTime MeasuredTime { get; } = MeasuredTime;
    public int PartInstanceNumber { get; } = PartInstanceNumber;
    public bool ManuallyMeasured { get; } = ManuallyMeasured;
    public string MeasuredByOperator { get; } = MeasuredByOperator;

    /// <summary>
    /// Starts as null with only a private setter; the constructor never sets it.
    /// </summary>
    public LineItem LineItem { get; private set; } = null!;
}
