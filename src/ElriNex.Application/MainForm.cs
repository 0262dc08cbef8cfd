/*
 * Shows the stored orders in a left-hand list and, for the selected order, its line items in a
 * grid whose columns come from the order itself. The menu imports orders from a CSV file through a
 * single- or multi-order template, chosen by the settings' template style, and deletes one or all
 * orders. It also opens the template, settings and operator editors. One database context is
 * shared by every repository made here and by the template editor. The settings object in use is
 * replaced after each edit and written back when the window closes.
 */
namespace ElriNex.Application;

using ElriNex.Application.CSV;
using ElriNex.Domain.OperatorLoginAggregate;
using ElriNex.Domain.OrderAggregate;
using ElriNex.Domain.SettingsAggregate;
using ElriNex.Persistence;

/// <summary>
/// The station's main window: the stored orders, the selected order's line items, and the menu
/// that imports, deletes, and edits settings and operators.
/// </summary>
internal sealed class MainForm : Form
{
    /// <summary>
    /// Shared with every repository created here and passed on to the template editor, so they all
    /// work on one set of tracked entities.
    /// </summary>
    private readonly GarnoViaDbContext _context;
    private readonly OrderRepository _orders;
    private readonly SettingsRepository _settingsRepository;
    private readonly ToolStripMenuItem _deleteOrder;
    private readonly ToolStripMenuItem _deleteAllOrders;
    /// <summary>
    /// Not readonly: EditSettings swaps in the edited copy, and OnFormClosing stores whichever
    /// instance is current.
    /// </summary>
    private Settings _settings;

    /// <summary>
    /// Single selection with HideSelection off keeps the chosen order highlighted while the user
    /// works in the line-item grid.
    /// </summary>
    public SortedListView OrderList { get; } = new() { View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false, Dock = DockStyle.Left, Width = 420 };
    public SortedListView LineItemList { get; } = new() { View = View.Details, FullRowSelect = true, Dock = DockStyle.Fill };

    public MainForm(GarnoViaDbContext context, Settings settings)
    {
        _context = context;
        _orders = new OrderRepository(context);
        _settingsRepository = new SettingsRepository(context);
        _settings = settings;

        Text = "ElriNex";
        Size = new Size(1200, 700);
        if (settings.WindowLastMaximized)
        {
            WindowState = FormWindowState.Maximized;
        }

        var menu = new MenuStrip();
        var orders = new ToolStripMenuItem("&Orders");
        orders.DropDownItems.Add("&Import Orders...", null, (_, _) => ImportOrders());
        _deleteOrder = new ToolStripMenuItem("&Delete Order", null, (_, _) => DeleteOrder());
        _deleteAllOrders = new ToolStripMenuItem("Delete &All Orders", null, (_, _) => DeleteAllOrders());
        orders.DropDownItems.Add(_deleteOrder);
        orders.DropDownItems.Add(_deleteAllOrders);
        orders.DropDownItems.Add(new ToolStripSeparator());
        orders.DropDownItems.Add("E&xit", null, (_, _) => Close());
        var station = new ToolStripMenuItem("&Station");
        station.DropDownItems.Add("&Settings...", null, (_, _) => EditSettings());
        station.DropDownItems.Add("&Operators...", null, (_, _) => EditOperators());
        var templates = new ToolStripMenuItem("&Templates");
        templates.DropDownItems.Add("&Single-Order Templates...", null, (_, _) => TemplateEditor.ShowTemplates(this, _context, false));
        templates.DropDownItems.Add("&Multi-Order Templates...", null, (_, _) => TemplateEditor.ShowTemplates(this, _context, true));
        menu.Items.Add(orders);
        menu.Items.Add(templates);
        menu.Items.Add(station);

        OrderList.Columns.Add("Order", 200);
        OrderList.Columns.Add("Line Items", 90);
        OrderList.Columns.Add("Quantity Required", 120);
        // Every change of selection rebuilds the line-item grid, including a change to no
        // selection.
        OrderList.SelectedIndexChanged += (_, _) => ShowLineItems();

        // The add order matters: WinForms docks the last-added control first, so the menu takes
        // the top edge and the order list the left. The splitter sits against the order list, and
        // the line-item list fills what is left.
        Controls.Add(LineItemList);
        Controls.Add(new Splitter() { Dock = DockStyle.Left });
        Controls.Add(OrderList);
        Controls.Add(menu);
        MainMenuStrip = menu;

        ApplySettings();
        LoadOrders();
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // Only the maximized flag is taken from the window; the rest of the current settings
        // object is stored as it is.
        _settings.WindowLastMaximized = WindowState == FormWindowState.Maximized;
        _settingsRepository.SerializeSettings(_settings);
        base.OnFormClosing(e);
    }

    private void ApplySettings()
    {
        // These two settings decide whether the delete commands appear in the Orders menu at all.
        _deleteOrder.Visible = _settings.AllowIndividualOrderDeletion;
        _deleteAllOrders.Visible = _settings.AllowAllOrderDeletion;
    }

    private void LoadOrders()
    {
        // ListView.Clear removes the grid's columns as well as its rows, so the grid stays empty
        // until an order is selected again.
        OrderList.Items.Clear();
        LineItemList.Clear();
        // Names are copied into a list first, then each order is fetched by name. The Order is
        // kept in the row's Tag for ShowLineItems and DeleteOrder. Example: line items requiring 3
        // and 5 pieces show 2 and 8.
        foreach (var name in _orders.OrderNames.ToList())
        {
            var order = _orders.OrderByName(name);
            OrderList.Items.Add(new ListViewItem([order.Name, $"{order.LineItems.Count}", $"{order.LineItems.Sum(li => li.QuantityRequired)}"]) { Tag = order });
        }
    }

    private void ShowLineItems()
    {
        LineItemList.Clear();
        if (OrderList.SelectedItems.Count == 0 || OrderList.SelectedItems[0].Tag is not Order order)
        {
            return;
        }

        // One grid column for each of the order's columns that has a width.
        (Column Column, Func<LineItem, object> Value)[] fields =
        [
            (order.ColumnLineItemId, li => li.LineNumber),
            (order.ColumnPartId, li => li.PartId),
            (order.ColumnQuantityRequired, li => li.QuantityRequired),
            (order.ColumnQuantityMeasured, li => li.MeasuredParts.Count),
            (order.ColumnWidth, li => li.Width),
            (order.ColumnHeight, li => li.Height),
            (order.ColumnThickness, li => li.Thickness),
            (order.ColumnUserMessage, li => li.UserMessage),
            (order.ColumnCustom01, li => li.UserDefined01),
            (order.ColumnCustom02, li => li.UserDefined02),
            (order.ColumnCustom03, li => li.UserDefined03),
            (order.ColumnCustom04, li => li.UserDefined04),
            (order.ColumnCustom05, li => li.UserDefined05),
            (order.ColumnCustom06, li => li.UserDefined06),
            (order.ColumnCustom07, li => li.UserDefined07),
            (order.ColumnCustom08, li => li.UserDefined08),
            (order.ColumnCustom09, li => li.UserDefined09),
            (order.ColumnCustom10, li => li.UserDefined10),
            (order.ColumnCustom11, li => li.UserDefined11),
            (order.ColumnCustom12, li => li.UserDefined12),
            (order.ColumnCustom13, li => li.UserDefined13),
            (order.ColumnCustom14, li => li.UserDefined14),
            (order.ColumnCustom15, li => li.UserDefined15),
            (order.ColumnCustom16, li => li.UserDefined16),
            (order.ColumnCustom17, li => li.UserDefined17),
            (order.ColumnCustom18, li => li.UserDefined18),
        ];
        // A column is hidden when its ViewWidth is null, which OrderBuilder sets for columns the
        // template does not show. The same filtered array then drives both the headers and every
        // row's cells, so they always line up.
        var shown = fields.Where(f => f.Column.ViewWidth is not null).ToArray();
        foreach (var (column, _) in shown)
        {
            LineItemList.Columns.Add(column.Name, column.ViewWidth!.Value);
        }
        // Values go through string interpolation, so a null text value becomes an empty cell; the
        // Quantity Measured cell shows how many MeasuredPart records the line item holds.
        foreach (var lineItem in order.LineItems)
        {
            LineItemList.Items.Add(new ListViewItem(shown.Select(f => $"{f.Value(lineItem)}").ToArray()));
        }
    }

    private void ImportOrders()
    {
        // The settings' template style, not the user, decides whether a single-order or a
        // multi-order template and file are used.
        var single = _settings.TemplateStyle == TemplateStyle.SO;
        var singleTemplates = new TemplateSingleOrderRepository(_context);
        var multiTemplates = new TemplateMultiOrderRepository(_context);
        var names = (single ? singleTemplates.TemplateNames : multiTemplates.TemplateNames).ToList();
        // Without a template of the needed kind there is nothing to parse with, so the import
        // stops before asking for a file.
        if (names.Count == 0)
        {
            MessageBox.Show(this, $"There is no {(single ? "single-order" : "multi-order")} template to import with.", "Import Orders");
            return;
        }
        // Goes on only when the prompt yields exactly one answer, the chosen template name.
        if (Prompt.Ask(this, "Import Orders", ("Template", Prompt.Choice(names))) is not [var templateName])
        {
            return;
        }

        using var dialog = new OpenFileDialog()
        {
            Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*",
            InitialDirectory = single ? _settings.CSVFilePath : _settings.CSVBatchFilePath
        };
        if (dialog.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }

        IReadOnlyCollection<Order>? orders;
        IReadOnlyCollection<string> errors;
        using (var reader = new StreamReader(dialog.FileName))
        {
            if (single)
            {
                // A single-order file holds one order named after the file, e.g. A123.csv gives
                // the order A123; the template name was picked from the stored names just offered.
                var order = CsvParseUtilities.ReadSingleOrderFromCsv(Path.GetFileNameWithoutExtension(dialog.FileName), singleTemplates.SOTemplateByName(templateName)!, reader, out errors);
                // Wrapping the one order in a collection lets both kinds of import share the check
                // and the save loop below.
                orders = order is null ? null : [order];
            }
            else
            {
                orders = CsvParseUtilities.ReadMultiOrderFromCsv(multiTemplates.MOTemplateByName(templateName)!, reader, out errors);
            }
        }

        // A null result means the file was rejected: its errors are shown and no order is stored.
        // When orders do come back, the errors are not shown.
        if (orders is null)
        {
            MessageBox.Show(this, string.Join(Environment.NewLine, errors), "Import Orders", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }
        foreach (var order in orders)
        {
            _orders.AddOrder(order);
        }
        LoadOrders();
    }

    private void DeleteOrder()
    {
        // The conditions short-circuit, so the confirmation is asked only when an order is
        // selected.
        if (OrderList.SelectedItems.Count == 0 || OrderList.SelectedItems[0].Tag is not Order order
            || MessageBox.Show(this, $"Delete order {order.Name}?", "Delete Order", MessageBoxButtons.YesNo) != DialogResult.Yes)
        {
            return;
        }
        _orders.RemoveOrder(order);
        // Reloading also clears the line-item grid, since the deleted order can no longer be
        // selected.
        LoadOrders();
    }

    private void DeleteAllOrders()
    {
        if (MessageBox.Show(this, "Delete all orders?", "Delete All Orders", MessageBoxButtons.YesNo) != DialogResult.Yes)
        {
            return;
        }
        // Runs only after a Yes; the menu item that reaches it is shown only when
        // AllowAllOrderDeletion is set.
        _orders.DeleteAll();
        LoadOrders();
    }

    private void EditSettings()
    {
        // Edits a freshly read copy, so the grid's changes leave the settings in use untouched
        // until OK; closing the dialog any other way discards the copy.
        var settings = _settingsRepository.DeserializeSettings();
        using var form = new Form() { Text = "Settings", Size = new Size(600, 700), StartPosition = FormStartPosition.CenterParent };
        // OK is the only button; it closes the dialog with DialogResult.OK, and as AcceptButton it
        // also answers Enter.
        var ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
        form.Controls.Add(new PropertyGrid() { SelectedObject = settings, Dock = DockStyle.Fill });
        form.Controls.Add(ok);
        form.AcceptButton = ok;
        if (form.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }
        // The copy is stored, becomes the settings in use, and its deletion flags are applied to
        // the menu at once.
        _settingsRepository.SerializeSettings(settings);
        _settings = settings;
        ApplySettings();
    }

    private void EditOperators()
    {
        IOperatorLoginRepository operators = new OperatorLoginRepository(_context);
        Prompt.List(this, "Operators", () => operators.OperatorNames,
            ("Add...", (owner, _) =>
            {
                // Both answers are needed. An empty PIN is stored as null, and AddOperator
                // returning false is reported as a name already in use.
                if (Prompt.Ask(owner, "Add Operator", ("Name", new TextBox()), ("PIN (optional)", new TextBox() { UseSystemPasswordChar = true })) is [var name, var pin]
                    && !operators.AddOperator(name, pin.Length == 0 ? null : pin))
                {
                    MessageBox.Show(owner, $"There is already an operator named {name}.", "Add Operator");
                }
            }),
            ("Set PIN...", (owner, name) =>
            {
                // Here the PIN text is passed as typed, so an empty entry is sent as an empty
                // string rather than null.
                if (name is not null && Prompt.Ask(owner, $"PIN for {name}", ("PIN", new TextBox() { UseSystemPasswordChar = true })) is [var pin])
                {
                    operators.SetOperatorPin(name, pin);
                }
            }),
            ("Delete", (_, name) =>
            {
                // The operator is deleted at once, without a confirmation.
                if (name is not null)
                {
                    operators.DeleteOperator(name);
                }
            }));
    }
}
