/*
 * Holds the company header for a report in init-only properties preset to placeholder text.
 * ReportData.FromPart replaces all ten values from Settings, so the presets appear only when an
 * instance is built without overrides.
 */
using ElriNex.Domain.OrderAggregate;

namespace ElriNex.Application.Reports;

internal sealed class ReportCompanyData
{
    public string Name { get; init; } = "Example Company Inc.";
    public string Address1 { get; init; } = "100 Sample Road";
    public string Address2 { get; init; } = "Suite E";
    public string City { get; init; } = "Sampleville";
    public string State { get; init; } = "NC";
    public string Zip { get; init; } = "00000";
    public string Country { get; init; } = "USA";
    public string Phone { get; init; } = "(555) 010-0100";
    public string LogoFilePath { get; init; } = "C:\\Program Files (x86)\\Example Company Inc\\GarnoVia QC 3.0\\Bin\\Example Company.jpg";
    public string URL { get; init; } = "https://www.company.example";
}
