/*
 * Holds an immutable line item: every value is fixed by the primary constructor, and only the
 * measured-parts list and the Order reference live outside it.
 */
namespace ElriNex.Domain.OrderAggregate;

/// <summary>
/// One row of an order: a part and how many are required, with the pieces measured so far.
/// </summary>
public sealed class LineItem(
    int LineNumber, string PartId, int QuantityRequired, double Width, double Height, double Thickness, string UserMessage,
    string UserDefined01, string UserDefined02, string UserDefined03, string UserDefined04, string UserDefined05, string UserDefined06,
    string UserDefined07, string UserDefined08, string UserDefined09, string UserDefined10, string UserDefined11, string UserDefined12,
    string UserDefined13, string UserDefined14, string UserDefined15, string UserDefined16, string UserDefined17, string UserDefined18,
    IEnumerable<MeasuredPart>? measuredParts = null)
{
    /// <summary>
    /// Copies the given parts into a new list, so later changes to the caller's sequence are not
    /// seen. A null argument gives an empty list, which is what LineItemBuilder.Build gets by
    /// passing none.
    /// </summary>
    private readonly List<MeasuredPart> _measuredParts = [.. measuredParts ?? []];

    // For Entity Framework, which fills the values and the backing field itself.
    private LineItem() : this(0, "", 0, 0, 0, 0, "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "") { }

    /// <summary>
    /// Each property copies the primary-constructor parameter of the same name once; the parameters
    /// are used nowhere else.
    /// </summary>
    public int LineNumber { get; } = LineNumber;
    public string PartId { get; } = PartId;
    public int QuantityRequired { get; } = QuantityRequired;
    public double Width { get; } = Width;
    public double Height { get; } = Height;
    public double Thickness { get; } = Thickness;
    public string UserMessage { get; } = UserMessage;
    public string UserDefined01 { get; } = UserDefined01;
    public string UserDefined02 { get; } = UserDefined02;
    public string UserDefined03 { get; } = UserDefined03;
    public string UserDefined04 { get; } = UserDefined04;
    public string UserDefined05 { get; } = UserDefined05;
    public string UserDefined06 { get; } = UserDefined06;
    public string UserDefined07 { get; } = UserDefined07;
    public string UserDefined08 { get; } = UserDefined08;
    public string UserDefined09 { get; } = UserDefined09;
    public string UserDefined10 { get; } = UserDefined10;
    public string UserDefined11 { get; } = UserDefined11;
    public string UserDefined12 { get; } = UserDefined12;
    public string UserDefined13 { get; } = UserDefined13;
    public string UserDefined14 { get; } = UserDefined14;
    public string UserDefined15 { get; } = UserDefined15;
    public string UserDefined16 { get; } = UserDefined16;
    public string UserDefined17 { get; } = UserDefined17;
    public string UserDefined18 { get; } = UserDefined18;

    /// <summary>
    /// Exposes the backing list through a read-only interface; no member shown here adds to it.
    /// </summary>
    public IReadOnlyCollection<MeasuredPart> MeasuredParts => _measuredParts;
    /// <summary>
    /// Starts as null and can only be set from inside the class; neither constructor sets it.
    /// </summary>
    public Order Order { get; private set; } = null!;
}
