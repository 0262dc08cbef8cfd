/*
 * Maps the fields of a multi-order file to column indexes, one integer per field, with -1 used for
 * fields the template leaves unmapped. Name is required, so it must be set when the object is
 * created. Line items use the multi-order layout of TemplateColumns. By default, the shipping
 * customer name points at column 1 and every billing field is unmapped.
 */
using ElriNex.Domain.CommonValueObjects;
using ElriNex.Domain.TemplateSingleOrderAggregate;

namespace ElriNex.Domain.TemplateMultiOrderAggregate;

public sealed class TemplateMultiOrder
{
    public required string Name { get; set; }
    public int ColumnOrderName { get; set; }
    public int LineItemsFirstLine { get; set; }
    public MeasuringUnits MeasuringUnits { get; set; } = MeasuringUnits.Inches;
    public Tolerances Tolerances { get; set; } = new(.79375, .79375, .79375, .79375, .79375, .79375, 0.5, 0.5, .79375, .79375);
    /// <summary>
    /// Passing true selects the multi-order branch of the TemplateColumns constructor rather than
    /// the single-order defaults.
    /// </summary>
    public TemplateColumns Columns { get; set; } = new TemplateColumns(true);
    public int ColumnPackListTemplate { get; set; } = -1;
    public int ColumnPartLabelTemplate { get; set; } = -1;
    public int ColumnTestThickness { get; set; } = -1;
    public int ColumnBillingCustomerName { get; set; } = -1;
    public int ColumnBillingAddress1 { get; set; } = -1;
    public int ColumnBillingAddress2 { get; set; } = -1;
    public int ColumnBillingCity { get; set; } = -1;
    public int ColumnBillingState { get; set; } = -1;
    public int ColumnBillingZip { get; set; } = -1;
    public int ColumnBillingCountry { get; set; } = -1;
    public int ColumnBillingPhone { get; set; } = -1;
    public int ColumnBillingEmail { get; set; } = -1;
    /// <summary>
    /// The only customer field mapped by default, so a fresh template reads the shipping customer
    /// name and nothing else for billing or shipping.
    /// </summary>
    public int ColumnShippingCustomerName { get; set; } = 1;
    public int ColumnShippingAddress1 { get; set; } = -1;
    public int ColumnShippingAddress2 { get; set; } = -1;
    public int ColumnShippingCity { get; set; } = -1;
    public int ColumnShippingState { get; set; } = -1;
    public int ColumnShippingZip { get; set; } = -1;
    public int ColumnShippingCountry { get; set; } = -1;
    public int ColumnShippingPhone { get; set; } = -1;
    public int ColumnShippingEmail { get; set; } = -1;
    public int ColumnUserDefined { get; set; } = -1;
    /// <summary>
    /// Defaults to -1 and an empty pattern, the same defaults TemplateSingleOrder uses.
    /// </summary>
    public int FilterColumn { get; set; } = -1;
    public string FilterPattern { get; set; } = string.Empty;
}
