/*
 * Runs the WinForms checks as a console program rather than under the test framework. Main passes
 * each check to Check, which runs it, counts a pass or a failure in the shared counters and prints
 * the outcome. The exit code is 0 only when nothing failed. Each check opens its own station
 * database in a new temporary folder, fills it through the repositories, shows a form and then
 * inspects the form's controls. Checks that save also reopen the database file to confirm that the
 * data reached it.
 */
using System.Reflection;
using ElriNex.Application;
using ElriNex.Domain.CommonValueObjects;
using ElriNex.Domain.OrderAggregate;
using ElriNex.Domain.TemplateMultiOrderAggregate;
using ElriNex.Domain.TemplateSingleOrderAggregate;
using ElriNex.Persistence;
using Microsoft.EntityFrameworkCore;

namespace ElriNex.UiTests;

internal static class Program
{
    /// <summary>
    /// Totals shared between Check, which raises them, and Main, which reports them and picks the
    /// exit code.
    /// </summary>
    private static int passed, failed;

    /// <summary>
    /// Windows Forms needs a single-threaded apartment for the thread that creates the forms.
    /// </summary>
    [STAThread]
    private static int Main()
    {
        // Visual styles are enabled before any form is created, so every later form uses them.
        System.Windows.Forms.Application.EnableVisualStyles();
        Check("main window lists the orders and the selected order's line items", MainWindowListsOrdersAndLineItems);
        Check("main window opens maximized as last left and stores its state on closing", MainWindowKeepsMaximizedState);
        Check("a header click sorts numbers as numbers, a second click reverses", HeaderClickSortsNumbersAndReverses);
        Check("a single-order template edited and saved reads back", SingleOrderTemplateEditedAndSaved);
        Check("a new multi-order template saved reads back", MultiOrderTemplateSaved);
        Check("save with an invalid row or a required column left empty stores nothing", SaveWithInvalidRowStoresNothing);
        Check("a width typed while the column box is invalid is saved", WidthTypedWhileColumnInvalidIsSaved);
        Console.WriteLine($"{passed} passed, {failed} failed");
        // The result is returned as the exit code so the calling process can see a failure without
        // reading the output.
        return failed == 0 ? 0 : 1;
    }

    private static void Check(string name, Action test)
    {
        try
        {
            // Any exception counts as a failure, including the one thrown by Expect, and the
            // checks that follow still run.
            test();
            passed++;
            Console.WriteLine($"PASS {name}");
        }
        catch (Exception e)
        {
            failed++;
            Console.WriteLine($"FAIL {name}: {e}");
        }
    }

    /// <summary>
    /// Compares with the type's default equality and throws a plain Exception that Check reports
    /// with the label given in what.
    /// </summary>
    private static void Expect<T>(T expected, T actual, string what)
    {
        if (!EqualityComparer<T>.Default.Equals(expected, actual))
            throw new Exception($"{what}: expected {expected}, got {actual}");
    }

    /// <summary>
    /// A station database in a new temporary folder, opened the way the program opens it.
    /// </summary>
    internal static GarnoViaDbContext OpenStation() =>
        StationDatabase.Open(Path.Combine(Directory.CreateTempSubdirectory("elrinex").FullName, "station.db"));

    /// <summary>
    /// Line numbers run from 1 in the order the parts are given. Every item gets the same sizes and
    /// Oak in one of the text fields.
    /// </summary>
    private static Order NewOrder(string name, TemplateColumns columns, params (string PartId, int Quantity)[] parts)
    {
        var builder = new OrderBuilder(name, new Tolerances(), MeasuringUnits.Inches, columns);
        var number = 1;
        foreach (var (partId, quantity) in parts)
            builder.AddLineItem(new LineItem(number++, partId, quantity, 10, 20, 0.75, "", "Oak", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", ""));
        return builder.Build();
    }

    private static void MainWindowListsOrdersAndLineItems()
    {
        using var context = OpenStation();
        var columns = new TemplateColumns();
        columns.ColumnPartId.Name = "Cabinet Part";
        var orders = new OrderRepository(context);
        orders.AddOrder(NewOrder("A-100", columns, ("P-1", 2), ("P-2", 3)));
        orders.AddOrder(NewOrder("B-200", columns, ("Q-1", 1)));

        using var form = new MainForm(context, new SettingsRepository(context).DeserializeSettings());
        form.Show();
        // Each row is read as name, item count and total quantity, so A-100 gives 2 items and 2
        // plus 3 makes 5. Rows are sorted as text so the list's display order does not matter.
        var rows = form.OrderList.Items.Cast<ListViewItem>().Select(i => $"{i.Text} {i.SubItems[1].Text} {i.SubItems[2].Text}").OrderBy(s => s);
        Expect("A-100 2 5|B-200 1 1", string.Join("|", rows), "orders");

        form.OrderList.Items.Cast<ListViewItem>().First(i => i.Text == "A-100").Selected = true;
        // Pumping messages lets the selection change fill the line-item list before it is read.
        System.Windows.Forms.Application.DoEvents();
        var headers = form.LineItemList.Columns.Cast<ColumnHeader>().Select(c => c.Text).ToList();
        // The part ID header shows the name set on this order's columns, Cabinet Part, rather than
        // the default.
        Expect("Line Item ID|Cabinet Part|Quantity Required|Quantity Measured|Width|Height|Thickness|Type", string.Join("|", headers), "line-item columns");
        // Only the first four cells of each row are compared: line number, part, quantity required
        // and quantity measured, which is 0 because nothing has been measured yet.
        Expect("1 P-1 2 0|2 P-2 3 0", string.Join("|", form.LineItemList.Items.Cast<ListViewItem>().Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(4).Select(s => s.Text)))), "line items");
    }

    private static void MainWindowKeepsMaximizedState()
    {
        using var context = OpenStation();
        var settings = new SettingsRepository(context);
        var stored = settings.DeserializeSettings();
        // The flag is stored before the form is built, so a maximized window shows that the form
        // reads it on opening.
        stored.WindowLastMaximized = true;
        settings.SerializeSettings(stored);

        using var form = new MainForm(context, settings.DeserializeSettings());
        form.Show();
        Expect(FormWindowState.Maximized, form.WindowState, "window state");
        form.WindowState = FormWindowState.Normal;
        form.Close();
        // The window was set back to Normal before closing, so a stored false shows that closing
        // writes the current state.
        Expect(false, settings.DeserializeSettings().WindowLastMaximized, "stored state");
    }

    private static void HeaderClickSortsNumbersAndReverses()
    {
        using var form = new Form();
        var list = new SortedListView() { View = View.Details, Dock = DockStyle.Fill };
        list.Columns.Add("Part");
        list.Columns.Add("Quantity");
        foreach (var (part, quantity) in new[] { ("a", "10"), ("b", "9"), ("c", "100") })
            list.Items.Add(new ListViewItem([part, quantity]));
        form.Controls.Add(list);
        form.Show();

        // Reflection reaches the non-public OnColumnClick so that a header click can be simulated
        // without a mouse.
        var click = typeof(SortedListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance)!;
        string quantities() => string.Join(" ", list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
        click.Invoke(list, [new ColumnClickEventArgs(1)]);
        // Numbers sort by value, giving 9 10 100. A plain text sort would give 10 100 9.
        Expect("9 10 100", quantities(), "first click");
        click.Invoke(list, [new ColumnClickEventArgs(1)]);
        Expect("100 10 9", quantities(), "second click");
    }

    /// <summary>
    /// The text box in the given panel column of the editor row whose caption is label.
    /// </summary>
    private static TextBox Box(TemplateEditor editor, string label, int column)
    {
        // The caption is matched by its exact text, asterisk included, and the box is taken from
        // that caption's row of the panel.
        var caption = editor.Panel.Controls.OfType<Label>().First(l => l.Text == label);
        return (TextBox)editor.Panel.GetControlFromPosition(column, editor.Panel.GetRow(caption))!;
    }

    private static void SingleOrderTemplateEditedAndSaved()
    {
        using var context = OpenStation();
        new TemplateSingleOrderRepository(context).AddTemplate(new TemplateSingleOrder() { Name = "Kitchen" });
        // The data source is the database file path, so a second context can open the same
        // station.
        var path = context.Database.GetDbConnection().DataSource;

        using var loaded = StationDatabase.Open(path);
        var repository = new TemplateSingleOrderRepository(loaded);
        // The editor edits a template tracked by the loaded context, so saving only needs that
        // context's SaveChanges.
        using var editor = new TemplateEditor(repository.SOTemplateByName("Kitchen")!, repository.SaveChanges);
        editor.Show();
        // Row 3 and column c are stored as cell (2, 2), and part ID column E as 4, so typed rows
        // and letters become numbers that count from zero.
        Box(editor, "Order Name *", 1).Text = "3";
        Box(editor, "Order Name *", 2).Text = "c";
        Box(editor, "Part ID *", 1).Text = "E";
        // Save returns the captions of the refused rows, so an empty list means every row was
        // accepted and stored.
        Expect(0, editor.Save().Count, "rows refused");

        using var reopened = StationDatabase.Open(path);
        var stored = new TemplateSingleOrderRepository(reopened).SOTemplateByName("Kitchen")!;
        Expect(new TemplateCell(2, 2), stored.CellOrderName, "order name cell");
        Expect(4, stored.Columns.ColumnPartId.FileColumn, "part ID column");
    }

    private static void MultiOrderTemplateSaved()
    {
        using var context = OpenStation();
        var repository = new TemplateMultiOrderRepository(context);
        // The template starts with an empty name, and the typed Name row must fill it before
        // AddTemplate stores it.
        var template = new TemplateMultiOrder() { Name = "" };
        using var editor = new TemplateEditor(template, () => repository.AddTemplate(template));
        editor.Show();
        Box(editor, "Name *", 1).Text = "Batch";
        Box(editor, "Order Name *", 1).Text = "B";
        // AA stores as 26, one past Z at 25, in the zero-based count.
        Box(editor, "Quantity Required *", 1).Text = "AA";
        Expect(0, editor.Save().Count, "rows refused");

        using var reopened = StationDatabase.Open(context.Database.GetDbConnection().DataSource);
        var stored = new TemplateMultiOrderRepository(reopened).MOTemplateByName("Batch")!;
        Expect(1, stored.ColumnOrderName, "order name column");
        Expect(26, stored.Columns.ColumnQuantityRequired.FileColumn, "quantity column");
    }

    private static void SaveWithInvalidRowStoresNothing()
    {
        using var context = OpenStation();
        var repository = new TemplateMultiOrderRepository(context);
        var template = new TemplateMultiOrder() { Name = "Batch" };
        using var editor = new TemplateEditor(template, () => repository.AddTemplate(template));
        editor.Show();
        Box(editor, "Part ID *", 1).Text = "12";
        Box(editor, "Height *", 1).Text = "";

        // A row of digits and an empty required row are both refused, reported by caption without
        // the asterisk. The template count of 0 shows that nothing was stored.
        Expect("Part ID,Height", string.Join(",", editor.Save()), "rows refused");
        Expect(0, repository.TemplateNames.Count(), "templates stored");
    }

    private static void WidthTypedWhileColumnInvalidIsSaved()
    {
        using var context = OpenStation();
        var repository = new TemplateMultiOrderRepository(context);
        var template = new TemplateMultiOrder() { Name = "Batch" };
        using var editor = new TemplateEditor(template, () => repository.AddTemplate(template));
        editor.Show();
        // The width column is first an invalid 12 while the view width 150 is typed in the third
        // box. The column is then corrected to F, and the stored 150 shows that the value typed
        // meanwhile was kept.
        Box(editor, "Width *", 1).Text = "12";
        Box(editor, "Width *", 3).Text = "150";
        Box(editor, "Width *", 1).Text = "F";
        Expect(0, editor.Save().Count, "rows refused");

        using var reopened = StationDatabase.Open(context.Database.GetDbConnection().DataSource);
        Expect(150, new TemplateMultiOrderRepository(reopened).MOTemplateByName("Batch")!.Columns.ColumnWidth.ViewWidth, "width");
    }
}
