/*
 * Edits either kind of template through reflection: shared values are read and written by property
 * name. Each TemplateCell property, each int Column property of a multi-order template and each
 * TemplateColumn in Columns gets a row object, placed on the one panel at the current row count.
 * Save checks every row first and writes nothing unless all pass. It then copies the plain values,
 * cells and order columns back and calls the store delegate; line-item column rows are never
 * copied back by Save. ShowTemplates lists the stored templates, opens this editor for a new or
 * existing one, and clears the shared context's tracker on cancel.
 */
namespace ElriNex.Application;

using System.Reflection;
using System.Text.RegularExpressions;
using ElriNex.Domain.CommonValueObjects;
using ElriNex.Domain.TemplateMultiOrderAggregate;
using ElriNex.Domain.TemplateSingleOrderAggregate;
using ElriNex.Persistence;

/// <summary>
/// Editor of one single-order or multi-order template: plain controls for its own values and one
/// row object per cell, order column and line-item column, all added to one TableLayoutPanel.
/// </summary>
internal sealed class TemplateEditor : Form
{
    private readonly object _template;
    private readonly Action _store;
    private readonly TextBox _name;
    private readonly ComboBox _units;
    private readonly NumericUpDown _firstLine;
    private readonly TextBox _filterPattern;
    private readonly OrderColumnConfigRow _filterColumn;
    /// <summary>
    /// Each row is paired with the property it came from, so Save can write its value back by
    /// reflection.
    /// </summary>
    private readonly List<(PropertyInfo Property, CellConfigRow Row)> _cells = [];
    private readonly List<(PropertyInfo Property, OrderColumnConfigRow Row)> _orderColumns = [];
    /// <summary>
    /// Line-item column rows keep a Required flag instead of a property.
    /// </summary>
    private readonly List<(ColumnConfigRow Row, bool Required)> _columns = [];

    public TableLayoutPanel Panel { get; } = new() { ColumnCount = 4, AutoSize = true, Padding = new Padding(10) };

    /// <summary>
    /// The template is a TemplateSingleOrder or a TemplateMultiOrder; store saves it.
    /// </summary>
    public TemplateEditor(object template, Action store)
    {
        _template = template;
        _store = store;
        var multiOrder = template is TemplateMultiOrder;
        Text = multiOrder ? "Multi-Order Template" : "Single-Order Template";
        Size = new Size(1000, 800);
        StartPosition = FormStartPosition.CenterParent;

        _name = new TextBox() { Text = Get<string>("Name"), Width = 300 };
        _units = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, DataSource = Enum.GetValues<MeasuringUnits>() };
        // A ComboBox fills its items from DataSource only once it has a BindingContext; giving it
        // one here lets SelectedItem be set before the form is shown.
        _units.BindingContext = new BindingContext();
        _units.SelectedItem = Get<MeasuringUnits>("MeasuringUnits");
        // The default Minimum is 0, so a stored first line outside 0 to 10000 makes the Value
        // assignment throw.
        _firstLine = new NumericUpDown() { Maximum = 10000, Value = Get<int>("LineItemsFirstLine") };
        _filterPattern = new TextBox() { Text = Get<string>("FilterPattern"), Width = 300 };
        AddField("Name *", _name);
        AddField("Measuring Units", _units);
        AddField("Line Items First Line", _firstLine);
        AddField("Filter Pattern", _filterPattern);
        _filterColumn = new OrderColumnConfigRow(Panel, Panel.RowCount, "Filter Column", Get<int>("FilterColumn"));

        // The template's header values: a cell each in a single-order file, a column each in a
        // batch file.
        AddHeadings(multiOrder ? ["Order Value", "Column"] : ["Order Value", "Row", "Column"]);
        foreach (var property in template.GetType().GetProperties())
        {
            // Drops a leading Cell or Column and puts a space between a lowercase letter and a
            // following capital or digit. For example, CellOrderName becomes Order Name and
            // ColumnCustom01 becomes Custom 01. Only the Order Name row is flagged by the last
            // argument.
            var label = Regex.Replace(Regex.Replace(property.Name, "^(Cell|Column)", ""), "(?<=[a-z])(?=[A-Z0-9])", " ");
            if (property.PropertyType == typeof(TemplateCell))
            {
                _cells.Add((property, new CellConfigRow(Panel, Panel.RowCount, label, (TemplateCell)property.GetValue(template)!, label == "Order Name")));
            }
            else if (multiOrder && property.PropertyType == typeof(int) && property.Name.StartsWith("Column"))
            {
                // In a multi-order template only int properties starting with Column get a row
                // here, so FilterColumn, already shown above, and LineItemsFirstLine are skipped.
                _orderColumns.Add((property, new OrderColumnConfigRow(Panel, Panel.RowCount, label, (int)property.GetValue(template)!, label == "Order Name")));
            }
        }

        AddHeadings(["Line Item Column", "File Column", "Show", "Width"]);
        var columns = Get<TemplateColumns>("Columns");
        // Only TemplateColumn properties get a row; other members of TemplateColumns, such as the
        // quantity-measured width read by OrderBuilder, are not edited here.
        foreach (var property in typeof(TemplateColumns).GetProperties().Where(p => p.PropertyType == typeof(TemplateColumn)))
        {
            var custom = property.Name.StartsWith("ColumnCustom");
            // These four must have a file column: Save rejects them when their row has no defined
            // data.
            var required = property.Name is "ColumnPartId" or "ColumnQuantityRequired" or "ColumnWidth" or "ColumnHeight";
            _columns.Add((new ColumnConfigRow(Panel, Panel.RowCount, required, custom, (TemplateColumn)property.GetValue(columns)!), required));
        }

        // The auto-sized panel can grow taller than the window, so it sits inside a scrolling
        // panel.
        var scroller = new Panel() { Dock = DockStyle.Fill, AutoScroll = true };
        scroller.Controls.Add(Panel);
        // Save has no DialogResult, so a failed check keeps the dialog open; OnSave closes it only
        // after success.
        var save = new Button() { Text = "Save" };
        save.Click += (_, _) => OnSave();
        var cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel };
        var buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, AutoSize = true };
        buttons.Controls.Add(save);
        buttons.Controls.Add(cancel);
        Controls.Add(scroller);
        Controls.Add(buttons);
        CancelButton = cancel;
    }

    /// <summary>
    /// Writes the rows back into the template and stores it, unless a row holds bad data or a
    /// required column has no file column: then nothing is stored and the names of those rows are
    /// returned.
    /// </summary>
    public IReadOnlyList<string> Save()
    {
        var invalid = new List<string>();
        if (_name.Text.Trim().Length == 0)
        {
            invalid.Add("Name");
        }
        if (!_filterColumn.HasValidData)
        {
            invalid.Add(_filterColumn.Name);
        }
        invalid.AddRange(_cells.Where(c => !c.Row.HasValidData).Select(c => c.Row.Name));
        invalid.AddRange(_orderColumns.Where(c => !c.Row.HasValidData).Select(c => c.Row.Name));
        // && binds tighter than ||: a column fails when its data is invalid, or when it is
        // required and has no file column. Example: a blank name plus one bad cell row returns two
        // names and writes nothing.
        invalid.AddRange(_columns.Where(c => !c.Row.HasValidData || c.Required && !c.Row.HasDefinedData).Select(c => c.Row.Name));
        if (invalid.Count > 0)
        {
            return invalid;
        }

        // Reached only when every row is valid. The name is trimmed, but the filter pattern is
        // stored as typed.
        Set("Name", _name.Text.Trim());
        Set("MeasuringUnits", _units.SelectedItem!);
        Set("LineItemsFirstLine", (int)_firstLine.Value);
        Set("FilterPattern", _filterPattern.Text);
        Set("FilterColumn", _filterColumn.Column);
        foreach (var (property, row) in _cells)
        {
            property.SetValue(_template, row.Cell);
        }
        foreach (var (property, row) in _orderColumns)
        {
            property.SetValue(_template, row.Column);
        }
        // The store runs after every value is set; the empty list returned tells the caller that
        // all succeeded.
        _store();
        return invalid;
    }

    private void OnSave()
    {
        var invalid = Save();
        if (invalid.Count > 0)
        {
            MessageBox.Show(this, "Please correct: " + string.Join(", ", invalid), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// The property must exist on the template's runtime type or the null-forgiving access throws.
    /// Both template types therefore need Name, MeasuringUnits, LineItemsFirstLine, FilterPattern,
    /// FilterColumn and Columns, and for value types T must match the property type exactly.
    /// </summary>
    private T Get<T>(string property) => (T)_template.GetType().GetProperty(property)!.GetValue(_template)!;

    private void Set(string property, object value) => _template.GetType().GetProperty(property)!.SetValue(_template, value);

    private void AddField(string label, Control field)
    {
        // RowCount is raised first, so the new row's index is RowCount - 1 and the next row object
        // gets the following index.
        Panel.RowCount++;
        Panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        Panel.Controls.Add(new Label() { Text = label, AutoSize = true, Anchor = AnchorStyles.Right }, 0, Panel.RowCount - 1);
        Panel.Controls.Add(field, 1, Panel.RowCount - 1);
    }

    private void AddHeadings(string[] headings)
    {
        Panel.RowCount++;
        Panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        for (var i = 0; i < headings.Length; i++)
        {
            // The top padding separates sections; headings fill columns from 0, so at most four
            // fit.
            Panel.Controls.Add(new Label() { Text = headings[i], AutoSize = true, Font = new Font(Font, FontStyle.Bold), Padding = new Padding(0, 12, 0, 0) }, i, Panel.RowCount - 1);
        }
    }

    /// <summary>
    /// The stored templates of one kind with New, Edit and Delete.
    /// </summary>
    public static void ShowTemplates(IWin32Window owner, GarnoViaDbContext context, bool multiOrder)
    {
        var singleOrder = new TemplateSingleOrderRepository(context);
        var multiOrders = new TemplateMultiOrderRepository(context);
        // A null name means a new template with an empty name; otherwise the stored one is loaded.
        void edit(IWin32Window list, string? name)
        {
            object template = (multiOrder, name) switch
            {
                (true, null) => new TemplateMultiOrder() { Name = "" },
                (true, _) => multiOrders.MOTemplateByName(name)!,
                (false, null) => new TemplateSingleOrder() { Name = "" },
                (false, _) => singleOrder.SOTemplateByName(name)!,
            };
            // New templates are added through the repository; edited ones are stored by the
            // repository's SaveChanges.
            Action store = (template, name) switch
            {
                (TemplateMultiOrder t, null) => () => multiOrders.AddTemplate(t),
                (TemplateSingleOrder t, null) => () => singleOrder.AddTemplate(t),
                (TemplateMultiOrder, _) => multiOrders.SaveChanges,
                _ => singleOrder.SaveChanges,
            };
            using var editor = new TemplateEditor(template, store);
            // Anything but OK, including closing the window, counts as cancel. Clear then stops
            // tracking every entity in the context shared with the main window, not only this
            // template.
            if (editor.ShowDialog(list) != DialogResult.OK)
            {
                // The column rows write into the template as the user types: drop those edits.
                context.ChangeTracker.Clear();
            }
        }

        Prompt.List(owner, multiOrder ? "Multi-Order Templates" : "Single-Order Templates",
            () => multiOrder ? multiOrders.TemplateNames : singleOrder.TemplateNames,
            ("New...", (list, _) => edit(list, null)),
            ("Edit...", (list, name) =>
            {
                // Edit and Delete do nothing without a name; Delete removes the template at once,
                // without confirmation.
                if (name is not null)
                {
                    edit(list, name);
                }
            }),
            ("Delete", (_, name) =>
            {
                if (name is null)
                    return;
                if (multiOrder)
                    multiOrders.RemoveTemplate(name);
                else
                    singleOrder.RemoveTemplate(name);
            }));
    }
}
