/*
 * Maps a single-order sheet: header fields are TemplateCell positions, and line items use the
 * single-order column layout starting at LineItemsFirstLine. Billing and shipping defaults share
 * the same first coordinate for each field and differ in the second, which is 1 for billing and 5
 * for shipping. City, state and zip share first coordinate 4 with consecutive second coordinates.
 * Name is required at creation.
 */
using ElriNex.Domain.CommonValueObjects;
namespace ElriNex.Domain.TemplateSingleOrderAggregate;

public sealed class TemplateSingleOrder
{
    public required string Name { get; set; }
    public MeasuringUnits MeasuringUnits { get; set; } = MeasuringUnits.Inches;
    public Tolerances Tolerances { get; set; } = new(.79375, .79375, .79375, .79375, .79375, .79375, 0.5, 0.5, .79375, .79375);
    /// <summary>
    /// The parameterless TemplateColumns constructor selects the single-order layout, unlike
    /// TemplateMultiOrder, which passes true.
    /// </summary>
    public TemplateColumns Columns { get; set; } = new TemplateColumns();
    /// <summary>
    /// Cells left at (-1, -1) are not mapped.
    /// </summary>
    public TemplateCell CellOrderName { get; set; } = new(0, 0);
    public TemplateCell CellPackListTemplate { get; set; } = new(-1, -1);
    public TemplateCell CellPartLabelTemplate { get; set; } = new(-1, -1);
    public TemplateCell CellTestThickness { get; set; } = new(-1, -1);
    public TemplateCell CellBillingCustomerName { get; set; } = new(1, 1);
    public TemplateCell CellBillingAddress1 { get; set; } = new(2, 1);
    public TemplateCell CellBillingAddress2 { get; set; } = new(3, 1);
    public TemplateCell CellBillingCity { get; set; } = new(4, 1);
    public TemplateCell CellBillingState { get; set; } = new(4, 2);
    public TemplateCell CellBillingZip { get; set; } = new(4, 3);
    public TemplateCell CellBillingCountry { get; set; } = new(5, 1);
    public TemplateCell CellBillingPhone { get; set; } = new(6, 1);
    public TemplateCell CellBillingEmail { get; set; } = new(7, 1);
    public TemplateCell CellShippingCustomerName { get; set; } = new(1, 5);
    public TemplateCell CellShippingAddress1 { get; set; } = new(2, 5);
    public TemplateCell CellShippingAddress2 { get; set; } = new(3, 5);
    public TemplateCell CellShippingCity { get; set; } = new(4, 5);
    public TemplateCell CellShippingState { get; set; } = new(4, 6);
    public TemplateCell CellShippingZip { get; set; } = new(4, 7);
    public TemplateCell CellShippingCountry { get; set; } = new(5, 5);
    public TemplateCell CellShippingPhone { get; set; } = new(6, 5);
    public TemplateCell CellShippingEmail { get; set; } = new(7, 5);
    public TemplateCell CellUserDefined { get; set; } = new(-1, -1);
    /// <summary>
    /// Defaults to 12, past the largest default header first coordinate of 7, so the default line
    /// items do not overlap the default header cells.
    /// </summary>
    public int LineItemsFirstLine { get; set; } = 12;
    public int FilterColumn { get; set; } = -1;
    public string FilterPattern { get; set; } = string.Empty;
}
