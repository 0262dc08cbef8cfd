namespace ElriNex.Persistence;

/// <summary>
/// Represents a setting entry in the database.
/// </summary>
public sealed class SettingsIntegral
{
    /// <summary>
    /// Gets or sets the unique
    /// identifier of the row.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// Gets or sets the value of the integral setting.
    /// </summary>
    public int Value { get; set; }
}
