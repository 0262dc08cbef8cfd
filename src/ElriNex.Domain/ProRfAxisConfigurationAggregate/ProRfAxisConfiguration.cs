/*
 * Holds one axis's settings as plain mutable properties; only Scale and AxialVerticalOffset start
 * non-zero.
 */
namespace ElriNex.Domain.ProRfAxisConfigurationAggregate;

public class ProRfAxisConfiguration
{
    public int Id { get; set; }
    
    public double Offset { get; set; }
    public double DatumPreset { get; set; }
    public bool IsAxial { get; set; }
    /// <summary>
    /// Scale 1 leaves readings unchanged by default.
    /// </summary>
    public double Scale { get; set; } = 1;
    /// <summary>
    /// This default holds whatever IsAxial is set to.
    /// </summary>
    public double AxialVerticalOffset { get; set; } = 85.75;
}
