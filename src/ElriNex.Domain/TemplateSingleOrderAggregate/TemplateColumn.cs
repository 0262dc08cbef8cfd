namespace ElriNex.Domain.TemplateSingleOrderAggregate;

/// <summary>
/// Where a line-item field is read from (zero-based FileColumn, -1 for unmapped) and how its grid
/// column is shown.
/// </summary>
public sealed class TemplateColumn
{
    public string Name { get; set; } = string.Empty;
    public int FileColumn { get; set; } = -1;
    public bool ViewShow { get; set; } = true;
    public int ViewWidth { get; set; } = 110;
}
