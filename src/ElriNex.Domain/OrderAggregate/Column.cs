/*
 * Immutable column name with an optional view width, 70 unless given.
 */
namespace ElriNex.Domain.OrderAggregate;

public sealed class Column(string name, int? viewWidth = 70)
{
    public string Name {get;} = name;
    public int? ViewWidth {get;} = viewWidth;
}
