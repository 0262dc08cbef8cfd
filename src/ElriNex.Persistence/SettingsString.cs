namespace ElriNex.Persistence;

/// <summary>
/// Represents a setting entry in the database.
/// </summary>
public sealed class SettingsString
{
    /// <summary>
    /// Gets or sets the unique
    /// identifier of the row.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// Gets or sets the value of the string setting.
    /// </summary>
    public string Value { get; set; } = string.Empty;
}
