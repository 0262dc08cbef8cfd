/*
 * Holds one order's header values, the display settings of its line-item grid columns and its line
 * items. Every value has an internal init setter, so it can be set only in an object initializer
 * in the domain assembly and stays fixed after that. The line items are copied into a private list
 * when the order is built and exposed read-only.
 */
using ElriNex.Domain.CommonValueObjects;

namespace ElriNex.Domain.OrderAggregate;

/// <summary>
/// An imported order: its header values, the grid columns its line items are shown in, and the
/// line items. OrderBuilder makes new orders; the line items are read-only here.
/// </summary>
public sealed class Order
{
    /// <summary>
    /// The only store of line items; nothing public adds to or removes from it after construction.
    /// </summary>
    private readonly List<LineItem> _lineItems = [];

    // For Entity Framework, which fills the values and the backing field itself.
    private Order() { }

    /// <summary>
    /// AddRange copies the sequence as it stands now, so later changes to the caller's collection
    /// do not reach the order.
    /// </summary>
    internal Order(IEnumerable<LineItem> lineItems) => _lineItems.AddRange(lineItems);

    public string Name { get; internal init; } = string.Empty;
    public MeasuringUnits MeasurementUnits { get; internal init; }
    public string PackListTemplate { get; internal init; } = string.Empty;
    public string PartLabelTemplate { get; internal init; } = string.Empty;
    public bool TestThicknessDim { get; internal init; }
    public string UserDefined { get; internal init; } = string.Empty;
    /// <summary>
    /// Defaults to a fresh instance, so an order built without tolerances still has one.
    /// </summary>
    public Tolerances Tolerances { get; internal init; } = new();
    /// <summary>
    /// null! gives no real default: an initializer that skips these two leaves them null despite
    /// the non-nullable type.
    /// </summary>
    public CustomerBilling BillingCustomer { get; internal init; } = null!;
    public CustomerShipping ShippingCustomer { get; internal init; } = null!;

    /// <summary>
    /// A null ViewWidth hides that column of the line-item grid.
    /// </summary>
    public Column ColumnLineItemId { get; internal init; } = null!;
    public Column ColumnPartId { get; internal init; } = null!;
    public Column ColumnQuantityRequired { get; internal init; } = null!;
    public Column ColumnQuantityMeasured { get; internal init; } = null!;
    public Column ColumnWidth { get; internal init; } = null!;
    public Column ColumnHeight { get; internal init; } = null!;
    public Column ColumnThickness { get; internal init; } = null!;
    public Column ColumnUserMessage { get; internal init; } = null!;
    /// <summary>
    /// The eighteen custom columns follow the same rule: no default, so each must be set when the
    /// order is built.
    /// </summary>
    public Column ColumnCustom01 { get; internal init; } = null!;
    public Column ColumnCustom02 { get; internal init; } = null!;
    public Column ColumnCustom03 { get; internal init; } = null!;
    public Column ColumnCustom04 { get; internal init; } = null!;
    public Column ColumnCustom05 { get; internal init; } = null!;
    public Column ColumnCustom06 { get; internal init; } = null!;
    public Column ColumnCustom07 { get; internal init; } = null!;
    public Column ColumnCustom08 { get; internal init; } = null!;
    public Column ColumnCustom09 { get; internal init; } = null!;
    public Column ColumnCustom10 { get; internal init; } = null!;
    public Column ColumnCustom11 { get; internal init; } = null!;
    public Column ColumnCustom12 { get; internal init; } = null!;
    public Column ColumnCustom13 { get; internal init; } = null!;
    public Column ColumnCustom14 { get; internal init; } = null!;
    public Column ColumnCustom15 { get; internal init; } = null!;
    public Column ColumnCustom16 { get; internal init; } = null!;
    public Column ColumnCustom17 { get; internal init; } = null!;
    public Column ColumnCustom18 { get; internal init; } = null!;

    /// <summary>
    /// Returns a read-only view of _lineItems, not a copy, so it shows the same items the list
    /// holds.
    /// </summary>
    public IReadOnlyCollection<LineItem> LineItems => _lineItems;
}
