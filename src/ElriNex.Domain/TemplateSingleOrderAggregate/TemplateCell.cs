namespace ElriNex.Domain.TemplateSingleOrderAggregate;

/// <summary>
/// Zero-based position of one header cell in a single-order file; (-1, -1) leaves it unmapped.
/// </summary>
public sealed record TemplateCell(int Row, int Column);
