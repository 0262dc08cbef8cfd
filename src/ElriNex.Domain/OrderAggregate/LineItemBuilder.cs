/*
 * Gathers a line item's values one setter at a time, in any order, with the last call winning,
 * then turns them into a LineItem. Build passes the fields in the order of LineItem's constructor
 * and gives no measured parts, so each built item starts with an empty list. Build does not reset
 * the builder: calling it again gives another LineItem with the same values.
 */
namespace ElriNex.Domain.OrderAggregate;

/// <summary>
/// Collects one line item's values from a file row. Numbers not set are 0 and text is empty.
/// </summary>
public sealed class LineItemBuilder
{
    /// <summary>
    /// Numbers start at 0 and text at empty. A row that only calls PartId("A1") and
    /// QuantityRequired(4) builds an item with line number 0, all sizes 0 and blank text.
    /// </summary>
    private int _lineNumber;
    private string _partId = string.Empty;
    private int _quantityRequired;
    private double _width;
    private double _height;
    private double _thickness;
    private string _userMessage = string.Empty;
    private string _userDefined01 = string.Empty;
    private string _userDefined02 = string.Empty;
    private string _userDefined03 = string.Empty;
    private string _userDefined04 = string.Empty;
    private string _userDefined05 = string.Empty;
    private string _userDefined06 = string.Empty;
    private string _userDefined07 = string.Empty;
    private string _userDefined08 = string.Empty;
    private string _userDefined09 = string.Empty;
    private string _userDefined10 = string.Empty;
    private string _userDefined11 = string.Empty;
    private string _userDefined12 = string.Empty;
    private string _userDefined13 = string.Empty;
    private string _userDefined14 = string.Empty;
    private string _userDefined15 = string.Empty;
    private string _userDefined16 = string.Empty;
    private string _userDefined17 = string.Empty;
    private string _userDefined18 = string.Empty;

    /// <summary>
    /// Each setter is a void method named after the LineItem property it feeds, so calls can't be
    /// chained.
    /// </summary>
    public void LineNumber(int lineNumber) => _lineNumber = lineNumber;
    public void PartId(string partId) => _partId = partId;
    public void QuantityRequired(int quantityRequired) => _quantityRequired = quantityRequired;
    public void Width(double width) => _width = width;
    public void Height(double height) => _height = height;
    public void Thickness(double thickness) => _thickness = thickness;
    public void UserMessage(string userMessage) => _userMessage = userMessage;
    public void UserDefined01(string userDefined01) => _userDefined01 = userDefined01;
    public void UserDefined02(string userDefined02) => _userDefined02 = userDefined02;
    public void UserDefined03(string userDefined03) => _userDefined03 = userDefined03;
    public void UserDefined04(string userDefined04) => _userDefined04 = userDefined04;
    public void UserDefined05(string userDefined05) => _userDefined05 = userDefined05;
    public void UserDefined06(string userDefined06) => _userDefined06 = userDefined06;
    public void UserDefined07(string userDefined07) => _userDefined07 = userDefined07;
    public void UserDefined08(string userDefined08) => _userDefined08 = userDefined08;
    public void UserDefined09(string userDefined09) => _userDefined09 = userDefined09;
    public void UserDefined10(string userDefined10) => _userDefined10 = userDefined10;
    public void UserDefined11(string userDefined11) => _userDefined11 = userDefined11;
    public void UserDefined12(string userDefined12) => _userDefined12 = userDefined12;
    public void UserDefined13(string userDefined13) => _userDefined13 = userDefined13;
    public void UserDefined14(string userDefined14) => _userDefined14 = userDefined14;
    public void UserDefined15(string userDefined15) => _userDefined15 = userDefined15;
    public void UserDefined16(string userDefined16) => _userDefined16 = userDefined16;
    public void UserDefined17(string userDefined17) => _userDefined17 = userDefined17;
    public void UserDefined18(string userDefined18) => _userDefined18 = userDefined18;

    /// <summary>
    /// The arguments are positional, so the 25 values must stay in LineItem's constructor order;
    /// the eighteen user-defined strings share one type, so a swap would still compile.
    /// </summary>
    public LineItem Build() => new(_lineNumber, _partId, _quantityRequired, _width, _height, _thickness, _userMessage,
        _userDefined01, _userDefined02, _userDefined03, _userDefined04, _userDefined05, _userDefined06,
        _userDefined07, _userDefined08, _userDefined09, _userDefined10, _userDefined11, _userDefined12,
        _userDefined13, _userDefined14, _userDefined15, _userDefined16, _userDefined17, _userDefined18);
}
