/*
 * Accumulates an order while a file is read. Name, tolerances, units and the template's columns
 * come in at construction; header values are set and line items added afterwards. Build turns them
 * into an Order, passes units and tolerances through unchanged, and makes both customer records
 * from the collected billing and shipping text. It also derives the order's grid columns from the
 * template, which is how the main window knows which line-item columns to show and how wide.
 */
using ElriNex.Domain.CommonValueObjects;
using ElriNex.Domain.TemplateSingleOrderAggregate;

namespace ElriNex.Domain.OrderAggregate;

/// <summary>
/// Collects an order's values while a file is read. Text that is never set stays empty; the grid
/// columns take the template columns' names and widths, with no width where the template hides one.
/// </summary>
public sealed class OrderBuilder(string name, Tolerances tolerances, MeasuringUnits units, TemplateColumns columns)
{
    /// <summary>
    /// Filled only by AddLineItem, keeping the order of the calls; an order built before any is
    /// added has no line items.
    /// </summary>
    private readonly List<LineItem> _lineItems = [];
    /// <summary>
    /// Starts as the name given at construction; a later Name call replaces it.
    /// </summary>
    private string _name = name;
    private string _packListTemplate = string.Empty;
    private string _partLabelTemplate = string.Empty;
    private bool _testThicknessDim;
    private string _userDefined = string.Empty;
    private string _billingName = string.Empty;
    private string _billingAddress1 = string.Empty;
    private string _billingAddress2 = string.Empty;
    private string _billingCity = string.Empty;
    private string _billingState = string.Empty;
    private string _billingZip = string.Empty;
    private string _billingCountry = string.Empty;
    private string _billingPhone = string.Empty;
    private string _billingEmail = string.Empty;
    private string _shippingName = string.Empty;
    private string _shippingAddress1 = string.Empty;
    private string _shippingAddress2 = string.Empty;
    private string _shippingCity = string.Empty;
    private string _shippingState = string.Empty;
    private string _shippingZip = string.Empty;
    private string _shippingCountry = string.Empty;
    private string _shippingPhone = string.Empty;
    private string _shippingEmail = string.Empty;

    public void Name(string name) => _name = name;
    public void PackListTemplate(string packListTemplate) => _packListTemplate = packListTemplate;
    public void PartLabelTemplate(string partLabelTemplate) => _partLabelTemplate = partLabelTemplate;
    public void TestThicknessDim(bool testThicknessDim) => _testThicknessDim = testThicknessDim;
    public void UserDefined(string userDefined) => _userDefined = userDefined;
    public void BillingName(string name) => _billingName = name;
    public void BillingAddress1(string address1) => _billingAddress1 = address1;
    public void BillingAddress2(string address2) => _billingAddress2 = address2;
    public void BillingCity(string city) => _billingCity = city;
    public void BillingState(string state) => _billingState = state;
    public void BillingZip(string zip) => _billingZip = zip;
    public void BillingCountry(string country) => _billingCountry = country;
    public void BillingPhone(string phone) => _billingPhone = phone;
    public void BillingEmail(string email) => _billingEmail = email;
    public void ShippingName(string name) => _shippingName = name;
    public void ShippingAddress1(string address1) => _shippingAddress1 = address1;
    public void ShippingAddress2(string address2) => _shippingAddress2 = address2;
    public void ShippingCity(string city) => _shippingCity = city;
    public void ShippingState(string state) => _shippingState = state;
    public void ShippingZip(string zip) => _shippingZip = zip;
    public void ShippingCountry(string country) => _shippingCountry = country;
    public void ShippingPhone(string phone) => _shippingPhone = phone;
    public void ShippingEmail(string email) => _shippingEmail = email;

    public void AddLineItem(LineItem lineItem) => _lineItems.Add(lineItem);
    /// <summary>
    /// True once AddLineItem has been called at least once.
    /// </summary>
    public bool HasLineItems() => _lineItems.Count > 0;

    /// <summary>
    /// Build reads the builder's current fields, so setters called afterwards do not change an
    /// Order already built. Both customers get string.Empty as their seventh argument whatever was
    /// read. Quantity Measured has no template column: its name is fixed and its width comes
    /// straight from QuantityMeasuredViewWidth, with no show flag.
    /// </summary>
    public Order Build() => new(_lineItems)
    {
        Name = _name,
        MeasurementUnits = units,
        PackListTemplate = _packListTemplate,
        PartLabelTemplate = _partLabelTemplate,
        TestThicknessDim = _testThicknessDim,
        UserDefined = _userDefined,
        Tolerances = tolerances,
        BillingCustomer = new(_billingName, _billingAddress1, _billingAddress2, _billingCity, _billingState, _billingZip, string.Empty, _billingPhone, _billingCountry, _billingEmail),
        ShippingCustomer = new(_shippingName, _shippingAddress1, _shippingAddress2, _shippingCity, _shippingState, _shippingZip, string.Empty, _shippingPhone, _shippingCountry, _shippingEmail),
        ColumnLineItemId = ViewColumn(columns.ColumnLineItemId),
        ColumnPartId = ViewColumn(columns.ColumnPartId),
        ColumnQuantityRequired = ViewColumn(columns.ColumnQuantityRequired),
        ColumnQuantityMeasured = new("Quantity Measured", columns.QuantityMeasuredViewWidth),
        ColumnWidth = ViewColumn(columns.ColumnWidth),
        ColumnHeight = ViewColumn(columns.ColumnHeight),
        ColumnThickness = ViewColumn(columns.ColumnThickness),
        ColumnUserMessage = ViewColumn(columns.ColumnUserMessage),
        ColumnCustom01 = ViewColumn(columns.ColumnCustom01),
        ColumnCustom02 = ViewColumn(columns.ColumnCustom02),
        ColumnCustom03 = ViewColumn(columns.ColumnCustom03),
        ColumnCustom04 = ViewColumn(columns.ColumnCustom04),
        ColumnCustom05 = ViewColumn(columns.ColumnCustom05),
        ColumnCustom06 = ViewColumn(columns.ColumnCustom06),
        ColumnCustom07 = ViewColumn(columns.ColumnCustom07),
        ColumnCustom08 = ViewColumn(columns.ColumnCustom08),
        ColumnCustom09 = ViewColumn(columns.ColumnCustom09),
        ColumnCustom10 = ViewColumn(columns.ColumnCustom10),
        ColumnCustom11 = ViewColumn(columns.ColumnCustom11),
        ColumnCustom12 = ViewColumn(columns.ColumnCustom12),
        ColumnCustom13 = ViewColumn(columns.ColumnCustom13),
        ColumnCustom14 = ViewColumn(columns.ColumnCustom14),
        ColumnCustom15 = ViewColumn(columns.ColumnCustom15),
        ColumnCustom16 = ViewColumn(columns.ColumnCustom16),
        ColumnCustom17 = ViewColumn(columns.ColumnCustom17),
        ColumnCustom18 = ViewColumn(columns.ColumnCustom18),
    };

    /// <summary>
    /// A column the template hides gets a null width, which MainForm.ShowLineItems treats as
    /// hidden. ViewShow false with ViewWidth 120 gives (name, null); ViewShow true with ViewWidth
    /// 80 gives (name, 80).
    /// </summary>
    private static Column ViewColumn(TemplateColumn column) => new(column.Name, column.ViewShow ? column.ViewWidth : null);
}
