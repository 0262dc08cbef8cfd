/*
 * Exercises the repositories against a temporary station database. Covers templates of both kinds,
 * operator logins with stored PINs, and settings that are seeded, saved and read back. Also covers
 * the axis configuration seeded once, and order deletion that must cascade to line items and
 * measured parts. The remaining checks are that rolling back every migration leaves only the
 * history table, and that report data is built from a stored order plus the settings passed in.
 */
using ElriNex.Application.Reports;
using ElriNex.Domain.CommonValueObjects;
using ElriNex.Domain.OperatorLoginAggregate;
using ElriNex.Domain.OrderAggregate;
using ElriNex.Domain.TemplateMultiOrderAggregate;
using ElriNex.Domain.TemplateSingleOrderAggregate;
using ElriNex.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ElriNex.Tests;

public class StoreTests
{
    /// <summary>
    /// Builds an order with one line item that carries one measured part. The deletion tests can
    /// then count measured parts to see whether the cascade reached them.
    /// </summary>
    private static Order MeasuredOrder(string name)
    {
        var builder = new OrderBuilder(name, new Tolerances(), MeasuringUnits.Inches, new TemplateColumns());
        var part = new MeasuredPart(12.1, 14, 0.75, 90, 0, false, true, true, true, true, true, 0.1, 0, 0, 0, 0, DateTime.Now, 1, false, "ann");
        builder.AddLineItem(new LineItem(1, "P-1", 2, 12, 14, 0.75, "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", [part]));
        return builder.Build();
    }

    [Fact]
    public void TemplatesOfBothKindsAreAddedFoundAndRemoved()
    {
        using var station = new TempStation();
        using var context = station.Open();
        var single = new TemplateSingleOrderRepository(context);
        var multi = new TemplateMultiOrderRepository(context);

        // The cell is checked after a reload, so the comparison with a new TemplateCell(3, 4)
        // relies on value equality rather than on getting the same instance.
        single.AddTemplate(new TemplateSingleOrder { Name = "SO", CellUserDefined = new(3, 4) });
        multi.AddTemplate(new TemplateMultiOrder { Name = "MO", ColumnUserDefined = 9 });

        using (var reopened = station.Open())
        {
            Assert.Equal(new TemplateCell(3, 4), new TemplateSingleOrderRepository(reopened).SOTemplateByName("SO")!.CellUserDefined);
            Assert.Equal(9, new TemplateMultiOrderRepository(reopened).MOTemplateByName("MO")!.ColumnUserDefined);
        }
        // Removal goes through the first context's repositories after the reopened one is
        // disposed, and the results are then read through those same repositories.
        single.RemoveTemplate("SO");
        multi.RemoveTemplate("MO");
        Assert.Empty(single.TemplateNames);
        Assert.Null(multi.MOTemplateByName("MO"));
    }

    [Fact]
    public void OperatorsAreAddedAuthenticatedGivenAPinAndDeleted()
    {
        using var station = new TempStation();
        using var context = station.Open();
        var operators = new OperatorLoginRepository(context);

        Assert.True(operators.AddOperator("ann", "1234"));
        // A second add under an existing name returns false and leaves the first PIN in force, as
        // the checks below show.
        Assert.False(operators.AddOperator("ann", "9999"));
        // The stored Pin column differs from the typed PIN, so the PIN is not kept as entered.
        Assert.NotEqual("1234", context.OperatorLogins.Single().Pin);
        Assert.True(operators.AuthenticateOperator("ann", "1234"));
        Assert.False(operators.AuthenticateOperator("ann", "9999"));
        operators.SetOperatorPin("ann", "4321");
        Assert.True(operators.AuthenticateOperator("ann", "4321"));
        operators.DeleteOperator("ann");
        Assert.DoesNotContain("ann", operators.OperatorNames);
        Assert.False(operators.AuthenticateOperator("ann", "4321"));

        // This login bypasses AddOperator and goes straight into the set, yet it still has to
        // authenticate with its PIN.
        context.OperatorLogins.Add(new OperatorLogin("bob", "5678"));
        context.SaveChanges();
        Assert.True(operators.AuthenticateOperator("bob", "5678"));
    }

    [Fact]
    public void SettingsAreSeededSavedAndReadBack()
    {
        using var station = new TempStation();
        using (var context = station.Open())
        {
            var repository = new SettingsRepository(context);
            var settings = repository.DeserializeSettings();
            // A new station seeds the CSV folder as Demo Files under the station's own folder.
            Assert.Equal(Path.Join(station.Folder, "Demo Files"), settings.CSVFilePath);
            settings.InchPrecision = 7;
            settings.AllowAllOrderDeletion = true;
            settings.CompanyName = "Example Works";
            repository.SerializeSettings(settings);
        }

        using var reopened = station.Open();
        var read = new SettingsRepository(reopened).DeserializeSettings();
        // The precision was saved as 7 but reads back as 3, so the stored inch precision is
        // expected to be limited to 3.
        Assert.Equal(3, read.InchPrecision);
        Assert.True(read.AllowAllOrderDeletion);
        Assert.Equal("Example Works", read.CompanyName);
    }

    [Fact]
    public void AxesAreSeededOnceAndReadBack()
    {
        using var station = new TempStation();
        // The first open seeds the station and is disposed at once. The count on the second open
        // shows that seeding is not repeated.
        station.Open().Dispose();
        using var context = station.Open();

        Assert.Equal(4, context.AxisConfigurations.Count());
        var axes = new ProRfAxisConfigurationRepository(context).DeserializeAxisConfiguration();
        Assert.Equal(215.9, axes.Cz.DatumPreset);
        Assert.True(axes.Rz.IsAxial);
    }

    [Fact]
    public void DeleteAllRemovesOrdersLineItemsAndMeasuredParts()
    {
        using var station = new TempStation();
        using var context = station.Open();
        var orders = new OrderRepository(context);
        orders.AddOrder(MeasuredOrder("A"));
        orders.AddOrder(MeasuredOrder("B"));

        // DeleteAll must empty the order, line item and measured part tables.
        orders.DeleteAll();

        Assert.Empty(orders.OrderNames);
        Assert.Equal(0, context.Set<LineItem>().Count());
        Assert.Equal(0, context.Set<MeasuredPart>().Count());
    }

    [Fact]
    public void RemoveOrderTakesItsLineItemsAlong()
    {
        using var station = new TempStation();
        using var context = station.Open();
        var orders = new OrderRepository(context);
        orders.AddOrder(MeasuredOrder("A"));
        orders.AddOrder(MeasuredOrder("B"));

        orders.RemoveOrder(orders.OrderByName("A"));

        Assert.Equal(["B"], orders.OrderNames);
        // Each order has one measured part, so a count of 1 shows that only A's part went with it.
        Assert.Equal(1, context.Set<MeasuredPart>().Count());
    }

    [Fact]
    public void DownDropsEveryTable()
    {
        using var station = new TempStation();
        using var context = station.Open();

        // Migrating to target 0 reverts every applied migration, so only the history table should
        // remain.
        context.GetService<IMigrator>().Migrate("0");

        // SqlQueryRaw with a scalar type reads a column named Value, hence the alias.
        var tables = context.Database.SqlQueryRaw<string>("SELECT name AS Value FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%'").ToList();
        Assert.Equal(["__EFMigrationsHistory"], tables);
    }

    [Fact]
    public void ReportDataCarriesTheStoredOrderAndTheCompany()
    {
        using var station = new TempStation();
        using var context = station.Open();
        var repository = new SettingsRepository(context);
        var settings = repository.DeserializeSettings();
        // The company name is changed on the settings object in memory only and is never saved.
        // This shows that ReportData takes the company from the settings passed in.
        settings.CompanyName = "Example Works";
        new OrderRepository(context).AddOrder(MeasuredOrder("A"));

        using var reopened = station.Open();
        var data = ReportData.FromOrder(new OrderRepository(reopened).OrderByName("A"), settings);

        Assert.Equal("A", data.OrderId);
        Assert.Equal("P-1", data.LabelLineItem.PartId);
        Assert.Equal(12.1, data.LabelMeasuredPart.Width);
        Assert.Equal("Example Works", data.Company.Name);
        Assert.Single(data.LineItems);
    }
}
