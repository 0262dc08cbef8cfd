/*
 * Holds the line-item columns of a template: each TemplateColumn carries a display name, a view
 * width, the file column it is read from and whether it is shown. Property initializers run before
 * the constructor body. Every column therefore first gets its name, width and visibility, and then
 * the constructor overwrites FileColumn, plus ViewShow on two custom columns, according to the
 * chosen layout. The parameterless constructor gives the single-order layout, and passing true
 * gives the multi-order layout. Columns the layout does not map get FileColumn -1.
 */
using ElriNex.Domain.CommonValueObjects;

namespace ElriNex.Domain.TemplateSingleOrderAggregate;

public sealed class TemplateColumns
{
    /// <summary>
    /// Chains to the single-order layout, so new TemplateColumns() and TemplateColumns(false)
    /// produce the same mapping.
    /// </summary>
    public TemplateColumns() : this(false) { }

    /// <summary>
    /// Both branches assign FileColumn on all 25 columns, so the result never depends on
    /// TemplateColumn's own FileColumn default.
    /// </summary>
    public TemplateColumns(bool multiOrder)
    {
        if (multiOrder)
        {
            // The multi-order layout has no line item id or user message. It reads quantity from 2
            // before part id at 3, width, height and thickness from 5 to 7, and material
            // (Custom01) from 8.
            ColumnLineItemId.FileColumn = -1;
            ColumnPartId.FileColumn = 3;
            ColumnQuantityRequired.FileColumn = 2;
            ColumnWidth.FileColumn = 5;
            ColumnHeight.FileColumn = 6;
            ColumnThickness.FileColumn = 7;
            ColumnUserMessage.FileColumn = -1;
            ColumnCustom01.FileColumn = 8;
            // Custom01 is made visible only in this layout, because here it is fed from column 8.
            ColumnCustom01.ViewShow = true;
            ColumnCustom02.FileColumn = -1;
            ColumnCustom03.FileColumn = -1;
            ColumnCustom04.FileColumn = -1;
            // Custom04 is shown here even though this layout gives it no file column.
            ColumnCustom04.ViewShow = true;
            ColumnCustom05.FileColumn = -1;
            ColumnCustom06.FileColumn = -1;
            ColumnCustom07.FileColumn = -1;
            ColumnCustom08.FileColumn = -1;
            ColumnCustom09.FileColumn = -1;
            ColumnCustom10.FileColumn = -1;
            ColumnCustom11.FileColumn = -1;
            ColumnCustom12.FileColumn = -1;
            ColumnCustom13.FileColumn = -1;
            ColumnCustom14.FileColumn = -1;
            ColumnCustom15.FileColumn = -1;
            ColumnCustom16.FileColumn = -1;
            ColumnCustom17.FileColumn = -1;
            ColumnCustom18.FileColumn = -1;
        }
        else
        {
            // The single-order layout reads id, type (Custom04), part, user message and quantity
            // from 1, 2, 3, 4 and 6, and width and height from 9 and 10. Thickness stays unmapped.
            ColumnLineItemId.FileColumn = 1;
            ColumnPartId.FileColumn = 3;
            ColumnQuantityRequired.FileColumn = 6;
            ColumnWidth.FileColumn = 9;
            ColumnHeight.FileColumn = 10;
            ColumnThickness.FileColumn = -1;
            ColumnUserMessage.FileColumn = 4;
            ColumnCustom01.FileColumn = -1;
            // Restates the initializer's hidden state. Across the two layouts, Custom04 ends up
            // visible in both, and Custom01 only in the multi-order one.
            ColumnCustom01.ViewShow = false;
            ColumnCustom02.FileColumn = -1;
            ColumnCustom03.FileColumn = -1;
            ColumnCustom04.FileColumn = 2;
            ColumnCustom04.ViewShow = true;
            ColumnCustom05.FileColumn = -1;
            ColumnCustom06.FileColumn = -1;
            ColumnCustom07.FileColumn = -1;
            ColumnCustom08.FileColumn = -1;
            ColumnCustom09.FileColumn = -1;
            ColumnCustom10.FileColumn = -1;
            ColumnCustom11.FileColumn = -1;
            ColumnCustom12.FileColumn = -1;
            ColumnCustom13.FileColumn = -1;
            ColumnCustom14.FileColumn = -1;
            ColumnCustom15.FileColumn = -1;
            ColumnCustom16.FileColumn = -1;
            ColumnCustom17.FileColumn = -1;
            ColumnCustom18.FileColumn = -1;
        }
    }

    /// <summary>
    /// Initializers supply names and widths only. The constructor then assigns every FileColumn, so
    /// any value set here for that would be overwritten.
    /// </summary>
    public TemplateColumn ColumnLineItemId { get; set; } = new() { Name = "Line Item ID", ViewWidth = 70 };
    public TemplateColumn ColumnPartId { get; set; } = new() { Name = "Part ID", ViewWidth = 110 };
    public TemplateColumn ColumnQuantityRequired { get; set; } = new() { Name = "Quantity Required", ViewWidth = 110 };
    public TemplateColumn ColumnWidth { get; set; } = new() { Name = "Width", ViewWidth = 70 };
    public TemplateColumn ColumnHeight { get; set; } = new() { Name = "Height", ViewWidth = 70 };
    public TemplateColumn ColumnThickness { get; set; } = new() { Name = "Thickness", ViewWidth = 70 };
    /// <summary>
    /// No ViewWidth is given, so this column keeps TemplateColumn's own default width. It starts
    /// hidden in both layouts.
    /// </summary>
    public TemplateColumn ColumnUserMessage { get; set; } = new() { Name = "User Message", ViewShow = false };
    /// <summary>
    /// All eighteen custom columns start hidden at width 110. Only Custom01 and Custom04 have their
    /// visibility changed by the constructor.
    /// </summary>
    public TemplateColumn ColumnCustom01 { get; set; } = new() { Name = "Material", ViewWidth = 110, ViewShow = false };
    public TemplateColumn ColumnCustom02 { get; set; } = new() { Name = "Hinging", ViewWidth = 110, ViewShow = false };
    public TemplateColumn ColumnCustom03 { get; set; } = new() { Name = "Finish", ViewWidth = 110, ViewShow = false };
    public TemplateColumn ColumnCustom04 { get; set; } = new() { Name = "Type", ViewWidth = 110, ViewShow = false };
    public TemplateColumn ColumnCustom05 { get; set; } = new() { Name = "Location", ViewWidth = 110, ViewShow = false };
    public TemplateColumn ColumnCustom06 { get; set; } = new() { Name = "Machining", ViewWidth = 110, ViewShow = false };
    public TemplateColumn ColumnCustom07 { get; set; } = new() { Name = "Assembly", ViewWidth = 110, ViewShow = false };
    public TemplateColumn ColumnCustom08 { get; set; } = new() { Name = "Comment", ViewWidth = 110, ViewShow = false };
    public TemplateColumn ColumnCustom09 { get; set; } = new() { Name = "User Defined 1", ViewWidth = 110, ViewShow = false };
    public TemplateColumn ColumnCustom10 { get; set; } = new() { Name = "User Defined 2", ViewWidth = 110, ViewShow = false };
    public TemplateColumn ColumnCustom11 { get; set; } = new() { Name = "User Defined 3", ViewWidth = 110, ViewShow = false };
    public TemplateColumn ColumnCustom12 { get; set; } = new() { Name = "User Defined 4", ViewWidth = 110, ViewShow = false };
    public TemplateColumn ColumnCustom13 { get; set; } = new() { Name = "User Defined 5", ViewWidth = 110, ViewShow = false };
    public TemplateColumn ColumnCustom14 { get; set; } = new() { Name = "User Defined 6", ViewWidth = 110, ViewShow = false };
    public TemplateColumn ColumnCustom15 { get; set; } = new() { Name = "User Defined 7", ViewWidth = 110, ViewShow = false };
    public TemplateColumn ColumnCustom16 { get; set; } = new() { Name = "User Defined 8", ViewWidth = 110, ViewShow = false };
    public TemplateColumn ColumnCustom17 { get; set; } = new() { Name = "User Defined 9", ViewWidth = 110, ViewShow = false };
    public TemplateColumn ColumnCustom18 { get; set; } = new() { Name = "User Defined 10", ViewWidth = 110, ViewShow = false };
    /// <summary>
    /// The measured-quantity column keeps only a width here, with no name, file column or
    /// visibility of its own.
    /// </summary>
    public int QuantityMeasuredViewWidth { get; set; } = 110;
}
