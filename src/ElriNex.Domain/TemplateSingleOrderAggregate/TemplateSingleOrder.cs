using ElriNex.Domain.CommonValueObjects;
namespace ElriNex.Domain.TemplateSingleOrderAggregate;

/// <summary>
/// Describes where one order's data sits in a spreadsheet. Header fields come from fixed cells and
/// parts from rows starting at LineItemsFirstLine.
/// </summary>
public sealed class TemplateSingleOrder
{
    public required string Name { get; set; }
    public MeasuringUnits MeasuringUnits { get; set; } = MeasuringUnits.Inches;
    /// <summary>
    /// Eight tolerances are .79375, which is 1/32 inch expressed in millimetres (25.4 / 32), and
    /// two are 0.5.
    /// </summary>
    public Tolerances Tolerances { get; set; } = new(.79375, .79375, .79375, .79375, .79375, .79375, 0.5, 0.5, .79375, .79375);
    public TemplateColumns Columns { get; set; } = new TemplateColumns();
    /// <summary>
    /// The Row and Column initializers override the (-1, -1) passed to the constructor. Cells left
    /// at (-1, -1) are not mapped.
    /// </summary>
    public TemplateCell CellOrderName { get; set; } = new(-1, -1) { Row = 0, Column = 0 };
    public TemplateCell CellPackListTemplate { get; set; } = new(-1, -1);
    public TemplateCell CellPartLabelTemplate { get; set; } = new(-1, -1);
    public TemplateCell CellTestThickness { get; set; } = new(-1, -1);
    /// <summary>
    /// Billing fields sit in column 1 and shipping in column 5. State and zip share the city's row
    /// (row 4), one and two columns to the right.
    /// </summary>
    public TemplateCell CellBillingCustomerName { get; set; } = new(-1, -1) { Row = 1, Column = 1 };
    public TemplateCell CellBillingAddress1 { get; set; } = new(-1, -1) { Row = 2, Column = 1 };
    public TemplateCell CellBillingAddress2 { get; set; } = new(-1, -1) { Row = 3, Column = 1 };
    public TemplateCell CellBillingCity { get; set; } = new(-1, -1) { Row = 4, Column = 1 };
    public TemplateCell CellBillingState { get; set; } = new(-1, -1) { Row = 4, Column = 2 };
    public TemplateCell CellBillingZip { get; set; } = new(-1, -1) { Row = 4, Column = 3 };
    public TemplateCell CellBillingCountry { get; set; } = new(-1, -1) { Row = 5, Column = 1 };
    public TemplateCell CellBillingPhone { get; set; } = new(-1, -1) { Row = 6, Column = 1 };
    public TemplateCell CellBillingEmail { get; set; } = new(-1, -1) { Row = 7, Column = 1 };
    public TemplateCell CellShippingCustomerName { get; set; } = new(-1, -1) { Row = 1, Column = 5 };
    public TemplateCell CellShippingAddress1 { get; set; } = new(-1, -1) { Row = 2, Column = 5 };
    public TemplateCell CellShippingAddress2 { get; set; } = new(-1, -1) { Row = 3, Column = 5 };
    public TemplateCell CellShippingCity { get; set; } = new(-1, -1) { Row = 4, Column = 5 };
    public TemplateCell CellShippingState { get; set; } = new(-1, -1) { Row = 4, Column = 6 };
    public TemplateCell CellShippingZip { get; set; } = new(-1, -1) { Row = 4, Column = 7 };
    public TemplateCell CellShippingCountry { get; set; } = new(-1, -1) { Row = 5, Column = 5 };
    public TemplateCell CellShippingPhone { get; set; } = new(-1, -1) { Row = 6, Column = 5 };
    public TemplateCell CellShippingEmail { get; set; } = new(-1, -1) { Row = 7, Column = 5 };
    public TemplateCell CellUserDefined { get; set; } = new(-1, -1);
    /// <summary>
    /// Part rows start at row 12, below the customer block in rows 0 to 7.
    /// </summary>
    public int LineItemsFirstLine { get; set; } = 12;
    /// <summary>
    /// A FilterColumn of -1 means no column is chosen for filtering. FilterPattern starts empty.
    /// </summary>
    public int FilterColumn { get; set; } = -1;
    public string FilterPattern { get; set; } = string.Empty;
}
