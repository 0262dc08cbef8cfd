/*
 * Checks CSV import from a parsed file through the database and back. A single-order file is read
 * against a template, stored with OrderRepository and loaded again through a second context. A
 * file with a bad cell gives errors and no order, and a batch file is split into one order per
 * order name. CsvFaultTests covers cell splitting, the batch template's user-defined column, and
 * decimals read under a comma-decimal culture.
 */
using System.Globalization;
using ElriNex.Application.CSV;
using ElriNex.Domain.TemplateMultiOrderAggregate;
using ElriNex.Domain.TemplateSingleOrderAggregate;
using ElriNex.Persistence;

namespace ElriNex.Tests;

public class ImportTests
{
    /// <summary>
    /// Line one holds the order name and line two the billing customer in column B and the shipping
    /// customer in column F. The assertions map column C to UserDefined04, D to the part ID, E to
    /// the user message, G to the quantity and J to the width, where 12 1/2 reads as 12.5. The
    /// blank line between the items is expected to be skipped without an error.
    /// </summary>
    private const string SingleOrderFile =
        "ORDER-1\n" +
        ",Acme Cabinets,,,,Ship Co\n" +
        ",1,Door,P-100,Fragile,,2,,,12 1/2,14\n" +
        "\n" +
        ",2,Drawer,P-200,,,1,,,8.25,10\n";

    [Fact]
    public void SingleOrderFileIsImportedStoredAndReadBack()
    {
        using var station = new TempStation();
        // LineItemsFirstLine = 2 points at the third line, the first item row, so the two header
        // lines are not read as items.
        var template = new TemplateSingleOrder { Name = "SO", LineItemsFirstLine = 2 };

        var order = CsvParseUtilities.ReadSingleOrderFromCsv("file-name", template, TempStation.Reader(SingleOrderFile), out var errors);
        Assert.Empty(errors);
        // This context is disposed straight after AddOrder, so everything checked below has to
        // come from the database file.
        using (var context = station.Open())
            new OrderRepository(context).AddOrder(order!);

        // A fresh context has nothing tracked, so these lookups show that the order, its customers
        // and its column settings were written and load again.
        using var reopened = station.Open();
        var stored = new OrderRepository(reopened).OrderByName("ORDER-1");
        Assert.Equal("Acme Cabinets", stored.BillingCustomer.Name);
        Assert.Equal("Ship Co", stored.ShippingCustomer.Name);
        // No column names were set, so the stored name is the template default, and a null
        // ViewWidth must survive the round trip as null.
        Assert.Equal("Part ID", stored.ColumnPartId.Name);
        Assert.Null(stored.ColumnCustom01.ViewWidth);
        var items = stored.LineItems.OrderBy(li => li.LineNumber).ToList();
        Assert.Equal(["P-100", "P-200"], items.Select(li => li.PartId));
        Assert.Equal(12.5, items[0].Width);
        Assert.Equal(2, items[0].QuantityRequired);
        Assert.Equal("Door", items[0].UserDefined04);
        Assert.Equal("Fragile", items[0].UserMessage);
    }

    [Fact]
    public void FileWithErrorsReportsThemAndGivesNoOrder()
    {
        var template = new TemplateSingleOrder { Name = "SO", LineItemsFirstLine = 2 };
        // Only the first item row contains this text, so only that row's quantity becomes a word.
        var file = SingleOrderFile.Replace(",2,,,12 1/2", ",two,,,12 1/2");

        var order = CsvParseUtilities.ReadSingleOrderFromCsv("file-name", template, TempStation.Reader(file), out var errors);

        Assert.Null(order);
        Assert.Contains(errors, e => e.Contains("line 3") && e.Contains("Quantity Required"));
    }

    [Fact]
    public void BatchFileGivesOneOrderPerOrderNameWithRowsMixed()
    {
        // LineItemsFirstLine = 1 skips the header row, and the rows of orders A and B are
        // interleaved.
        var template = new TemplateMultiOrder { Name = "MO", LineItemsFirstLine = 1 };
        const string file =
            "Order,Ship To,Qty,Part,,Width,Height,Thick,Material\n" +
            "A,Ship A,1,A-1,,10,20,0.75,Oak\n" +
            "B,Ship B,2,B-1,,11,21,0.75,Ash\n" +
            "A,ignored,3,A-2,,12,22,0.75,Oak\n";

        var orders = CsvParseUtilities.ReadMultiOrderFromCsv(template, TempStation.Reader(file), out var errors);

        Assert.Empty(errors);
        // The third row names another ship-to, but order A keeps the value from its first row.
        // Line numbers restart at 1 for each order instead of following the file rows.
        var a = orders!.Single(o => o.Name == "A");
        Assert.Equal("Ship A", a.ShippingCustomer.Name);
        Assert.Equal([(1, "A-1"), (2, "A-2")], a.LineItems.Select(li => (li.LineNumber, li.PartId)));
        Assert.Equal("Ash", orders!.Single(o => o.Name == "B").LineItems.Single().UserDefined01);
    }
}

public class CsvFaultTests
{
    [Fact]
    public void ALineKeepsEveryCellQuotedOrEmpty()
    {
        // A quoted cell keeps its comma, and a doubled quote inside quotes becomes one quote.
        // Empty cells are kept both between commas and after a trailing comma, so the cell
        // positions never shift.
        Assert.Equal(["Smith, John", "2"], CsvParseUtilities.ParseColumnsFromLine("\"Smith, John\",2"));
        Assert.Equal(["a \"b\" c"], CsvParseUtilities.ParseColumnsFromLine("\"a \"\"b\"\" c\""));
        Assert.Equal(["x", "", "y"], CsvParseUtilities.ParseColumnsFromLine("x,,y"));
        Assert.Equal(["a", ""], CsvParseUtilities.ParseColumnsFromLine("a,"));
    }

    [Fact]
    public void BatchTemplateReadsTheOrdersUserDefinedColumn()
    {
        // ColumnUserDefined counts from zero, so 4 is column E, which holds Rush in the row below.
        var template = new TemplateMultiOrder { Name = "MO", ColumnUserDefined = 4 };

        var orders = CsvParseUtilities.ReadMultiOrderFromCsv(template, TempStation.Reader("A,Ship A,1,A-1,Rush,10,20,0.75,Oak\n"), out var errors);

        Assert.Empty(errors);
        Assert.Equal("Rush", orders!.Single().UserDefined);
    }

    [Fact]
    public void APeriodIsTheDecimalPointWhateverTheMachinesCulture()
    {
        var culture = CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal separator, so parsing with the current culture would
        // not give 12.5. The finally block puts the culture back for later code on this thread.
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
        try
        {
            var orders = CsvParseUtilities.ReadMultiOrderFromCsv(new TemplateMultiOrder { Name = "MO" }, TempStation.Reader("A,Ship A,1,A-1,,12.5,20,0.75,Oak\n"), out var errors);

            Assert.Empty(errors);
            Assert.Equal(12.5, orders!.Single().LineItems.Single().Width);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
