namespace ElriNex.Domain.OperatorLoginAggregate;

/// <summary>
/// An operator who may log in at the station. The PIN is null until one is set.
/// </summary>
public sealed class OperatorLogin(string name, string? pin)
{
    public string Name { get; } = name;
    public string? Pin { get; } = pin;
}
