/*
 * Gathers what a report or label needs into one init-only object: order identity, tolerances,
 * billing and shipping customers, the company header, all line items, and one line item and
 * measured part singled out for a label. FromOrder picks the order's first line item and that
 * item's first measured part, using placeholders when either is missing, then passes them to
 * FromPart, which copies the order and settings values in. Any property FromPart leaves unset
 * keeps its populated default, so a bare new ReportData() is already a complete instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElriNex.Domain.CommonValueObjects;
using ElriNex.Domain.OrderAggregate;
using ElriNex.Domain.SettingsAggregate;

namespace ElriNex.Application.Reports;

internal sealed class ReportData
{

    /// <summary>
    /// Takes the label targets from the order itself and still returns a result for an order with
    /// no line items, because both choices fall back to placeholder objects.
    /// </summary>
    public static ReportData FromOrder(Order order, Settings settings)
    {
        var lineItem = order.LineItems.FirstOrDefault()
            ?? new LineItem(0, "", 0, 0, 0, 0, "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "", "");

        // This re-reads the first line item instead of using lineItem. When a real line item has
        // no measured parts, that real item is paired with this placeholder part: all measurements
        // and errors zero, every in-spec flag true, and the current time.
        var part = order.LineItems.FirstOrDefault()?.MeasuredParts.FirstOrDefault()
            ?? new MeasuredPart(0, 0, 0, 0, 0, false, true, true, true, true, true, 0, 0, 0, 0, 0, DateTime.Now, 0, false, "Default");

        return FromPart(order, lineItem, part, settings);
    }

    /// <summary>
    /// Copies the order fields and the ten company settings into a new instance and assigns
    /// order.LineItems as is. MeasurementUnits and CompletionDate are not set here, so they keep
    /// their defaults: "IN" and the time of construction.
    /// </summary>
    public static ReportData FromPart(
        Order order, LineItem lineItem, MeasuredPart part, Settings settings) => new ReportData
        {
            OrderId = order.Name,
            UserDefined1 = order.UserDefined,
            Tolerances = order.Tolerances,
            CustomerBilling = order.BillingCustomer,
            CustomerShipping = order.ShippingCustomer,
            Company = new ReportCompanyData
            {
                Name = settings.CompanyName,
                Address1 = settings.CompanyAddress1,
                Address2 = settings.CompanyAddress2,
                City = settings.CompanyCity,
                State = settings.CompanyState,
                Zip = settings.CompanyZip,
                Country = settings.CompanyCountry,
                Phone = settings.CompanyPhone,
                LogoFilePath = settings.CompanyLogoFile,
                URL = settings.CompanyURL
            },
            LineItems = order.LineItems,
            LabelLineItem = lineItem,
            LabelMeasuredPart = part
        };

    /// <summary>
    /// The defaults from here down give a filled-in value for every property an initializer leaves
    /// unset.
    /// </summary>
    public string OrderId { get; init; } = "34R297";
    public string MeasurementUnits { get; init; } = "IN";
    public string UserDefined1 { get; init; } = "Order User Def";
    /// <summary>
    /// Evaluated once, when the instance is created, not on each read.
    /// </summary>
    public DateTime CompletionDate { get; init; } = DateTime.Now;

    public Tolerances Tolerances { get; init; } = new(0.79375, 0.79375, 0.79375, 0.79375, 0.79375, 0.79375, 0.5, 0.5, 0.79375, 0.79375);

    public CustomerBilling CustomerBilling { get; init; } = new CustomerBilling(
        "Sample Cabinets Inc.", "100 Main St.", "Receiving Dock A",
        "Sampleville", "TN", "00001", "Pat Doe",
        "555-010-0101", "USA", "Pat@construction.example");

    public CustomerShipping CustomerShipping { get; init; } = new CustomerShipping(
        "Example Construction Inc.", "200 Main St.", "Suite A",
        "Sampletown", "NC", "00002", "Sam Roe",
        "555-010-0102", "USA", "SRoe@cabinets.example");

    public ReportCompanyData Company { get; init; } = new ReportCompanyData();

    /// <summary>
    /// Builds ten line items numbered 1 to 10, each holding as many measured parts as its
    /// QuantityRequired, 55 parts in all. For example, i = 3 gives PartId "1265", width 13 and
    /// height 15. Its three parts have widths of about 13, 13.1 and 13.2, with WidthError 0, 0.1
    /// and 0.2. Each part's MeasuredTime is read as that part is built.
    /// </summary>
    public IReadOnlyCollection<LineItem> LineItems { get; init; } = Enumerable
        .Range(0, 10)
        .Select(i => i + 1)
        .Select(i => new LineItem(
            LineNumber: i,
            PartId: $"{1263 + (i - 1)}",
            QuantityRequired: i,
            Width: 12 + (i - 1) * 0.5,
            Height: 14 + (i - 1) * 0.5,
            Thickness: 1,
            UserMessage: "Install Hinges",
            UserDefined01: "Oak",
            UserDefined02: "Door",
            UserDefined03: "Yes",
            UserDefined04: "Poly",
            UserDefined05: "Raised Panel",
            UserDefined06: "Kitchen",
            UserDefined07: "Edge Band",
            UserDefined08: "386924",
            UserDefined09: "Part Comment",
            UserDefined10: "User Text 1",
            UserDefined11: "User Text 2",
            UserDefined12: "User Text 3",
            UserDefined13: "User Text 4",
            UserDefined14: "User Text 5",
            UserDefined15: "User Text 6",
            UserDefined16: "User Text 7",
            UserDefined17: "User Text 8",
            UserDefined18: "User Text 9",
            measuredParts: Enumerable.Range(0, i).Select(j => j + 1)
                .Select(j => new MeasuredPart(
                    Width: 12 + (i - 1) * 0.5 + (j - 1) * 0.1,
                    Height: 14 + (i - 1) * 0.5 + (j - 1) * 0.1,
                    Thickness: 1,
                    Angle: 90,
                    OutOfSquare: 0,
                    PartMeasuredRotated: false,
                    WidthInSpec: true,
                    HeightInSpec: true,
                    ThicknessInSpec: true,
                    AngleInSpec: true,
                    OutOfSquareInSpec: true,
                    WidthError: (j - 1) * 0.1,
                    HeightError: (j - 1) * 0.1,
                    ThicknessError: 0,
                    AngleError: 0,
                    OutOfSquareError: 0,
                    MeasuredTime: DateTime.Now,
                    PartInstanceNumber: j,
                    ManuallyMeasured: false,
                    "Default")).ToList())).ToList();


    /// <summary>
    /// Carries the same values as the first default entry of LineItems (PartId "1263", 12 by 14,
    /// one part) but is a separate object, so changing one does not touch the other.
    /// </summary>
    public LineItem LabelLineItem { get; init; } = new LineItem(
        LineNumber: 1,
        PartId: "1263",
        QuantityRequired: 1,
        Width: 12,
        Height: 14,
        Thickness: 1,
        UserMessage: "Install Hinges",
        UserDefined01: "Oak",
        UserDefined02: "Door",
        UserDefined03: "Yes",
        UserDefined04: "Poly",
        UserDefined05: "Raised Panel",
        UserDefined06: "Kitchen",
        UserDefined07: "Edge Band",
        UserDefined08: "386924",
        UserDefined09: "Part Comment",
        UserDefined10: "User Text 1",
        UserDefined11: "User Text 2",
        UserDefined12: "User Text 3",
        UserDefined13: "User Text 4",
        UserDefined14: "User Text 5",
        UserDefined15: "User Text 6",
        UserDefined16: "User Text 7",
        UserDefined17: "User Text 8",
        UserDefined18: "User Text 9",
        measuredParts: [new MeasuredPart(
            Width: 12,
            Height: 14,
            Thickness: 1,
            Angle: 90,
            OutOfSquare: 0,
            PartMeasuredRotated: false,
            WidthInSpec: true,
            HeightInSpec: true,
            ThicknessInSpec: true,
            AngleInSpec: true,
            OutOfSquareInSpec: true,
            WidthError: 0,
            HeightError: 0,
            ThicknessError: 0,
            AngleError: 0,
            OutOfSquareError: 0,
            MeasuredTime: DateTime.Now,
            PartInstanceNumber: 1,
            ManuallyMeasured: false,
            "Default")]);

    /// <summary>
    /// Matches the single measured part inside LabelLineItem's default. FromPart replaces both this
    /// and LabelLineItem together, so from FromOrder they always come from the same order.
    /// </summary>
    public MeasuredPart LabelMeasuredPart { get; init; } = new MeasuredPart(
        Width: 12,
        Height: 14,
        Thickness: 1,
        Angle: 90,
        OutOfSquare: 0,
        PartMeasuredRotated: false,
        WidthInSpec: true,
        HeightInSpec: true,
        ThicknessInSpec: true,
        AngleInSpec: true,
        OutOfSquareInSpec: true,
        WidthError: 0,
        HeightError: 0,
        ThicknessError: 0,
        AngleError: 0,
        OutOfSquareError: 0,
        MeasuredTime: DateTime.Now,
        PartInstanceNumber: 1,
        ManuallyMeasured: false,
        "Default");
}
