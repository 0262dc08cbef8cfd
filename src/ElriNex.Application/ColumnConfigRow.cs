namespace ElriNex.Application;

using ElriNex.Domain.TemplateSingleOrderAggregate;

/// <summary>
/// Row editor for a column.
/// </summary>
internal sealed class ColumnConfigRow
{
    /// <summary>
    /// The parent panel for this row.
    /// </summary>
    public TableLayoutPanel Parent { get; }

    /// <summary>
    /// The referenced column.
    /// </summary>
    private readonly TemplateColumn _column;

    /// <summary>
    /// The name of the column.
    /// </summary>
    public string Name => _column.Name;

    /// <summary>
    /// Checks whether the current column value is valid.
    /// </summary>
    private bool _colValid;

    /// <summary>
    /// Checks whether the current width value is valid.
    /// </summary>
    private bool _widthValid;

    /// <summary>
    /// Checks whether the current column and width values are valid.
    /// </summary>
    public bool HasValidData => _colValid && _widthValid;

    /// <summary>
    /// Is the column defined.
    /// </summary>
    public bool HasDefinedData => _column.FileColumn >= 0;

    /// <summary>
    /// Lays out name, file column, show flag and width in panel columns 0 to 3 at rowIndex. Each
    /// edit is written straight into the shared TemplateColumn, so the template changes while the
    /// user types.
    /// </summary>
    public ColumnConfigRow(TableLayoutPanel panel, int rowIndex, bool required, bool editName, TemplateColumn column)
    {
        Parent = panel;

        _colValid = true;
        _widthValid = true;

        _column = column;

        // The name is editable only when editName is set. Otherwise a label shows it, with " *"
        // and bold text when required.
        Control nameBox = editName ? new TextBox()
        {
            Text = column.Name,
            Width = 400,
            AutoSize = true,
            Anchor = AnchorStyles.Right
        } : new Label()
        {
            Text = required ? column.Name + " *" : column.Name,
            Font = required ? new Font("Segoe UI", 12, FontStyle.Bold) : new Font("Segoe UI", 12, FontStyle.Regular),
            AutoSize = true,
            Anchor = AnchorStyles.Right
        };

        if (nameBox is TextBox box)
        {
            box.TextChanged += OnNameChanged;
        }

        var colBox = new TextBox()
        {
            Text = column.FileColumn >= 0 ? CellConfigRow.ColumnAddress(column.FileColumn + 1) : "", // 1-based
            AutoSize = true,
            Anchor = AnchorStyles.Right
        };

        colBox.TextChanged += OnColChanged;

        var showBox = new CheckBox()
        {
            Text = "",
            Checked = column.ViewShow,
            AutoSize = true,
            Anchor = AnchorStyles.Right
        };

        showBox.CheckedChanged += OnShowChanged;

        var widthBox = new TextBox()
        {
            Text = $"{column.ViewWidth}",
            AutoSize = true,
            Anchor = AnchorStyles.Right
        };

        widthBox.TextChanged += OnWidthChanged;

        panel.RowCount++;
        panel.RowStyles.Add(new RowStyle(SizeType.Percent, 42));
        panel.Controls.Add(nameBox, 0, rowIndex);
        panel.Controls.Add(colBox, 1, rowIndex);
        panel.Controls.Add(showBox, 2, rowIndex);
        panel.Controls.Add(widthBox, 3, rowIndex);
    }

    /// <summary>
    /// Event handler invoked when name changes.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Event arguments.</param>
    private void OnNameChanged(object? sender, EventArgs e)
    {
        var box = sender as TextBox;

        _column.Name = box!.Text;
    }

    /// <summary>
    /// Event handler invoked when column position changes.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Event arguments.</param>
    private void OnColChanged(object? sender, EventArgs e)
    {
        var box = sender as TextBox;

        if (box!.Text.Length == 0)
        {
            _colValid = true;
            // An empty box stores -1, which makes HasDefinedData false. An empty box still counts
            // as valid.
            _column.FileColumn = -1;
            return;
        }

        // On a parse failure, FileColumn keeps its previous value and only _colValid records the
        // error.
        _colValid = CellConfigRow.TryParseColumnNumber(box.Text, out var column);

        if (_colValid)
        {
            _column.FileColumn = column - 1; // 0-based
        }
    }

    /// <summary>
    /// Event handler invoked when show column changes.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Event arguments.</param>
    private void OnShowChanged(object? sender, EventArgs e)
    {
        var box = sender as CheckBox;

        _column.ViewShow = box!.Checked;
    }

    /// <summary>
    /// Event handler invoked when width changes.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Event arguments.</param>
    private void OnWidthChanged(object? sender, EventArgs e)
    {
        var box = sender as TextBox;

        if (box!.Text.Length == 0)
        {
            _widthValid = true;
            // An empty width falls back to 110 and counts as valid.
            _column.ViewWidth = 110;
            return;
        }

        _widthValid = int.TryParse(box.Text, out var width);

        // The width is stored whenever it parses, whatever the column box holds, as OnColChanged
        // stores the column.
        if (_widthValid)
        {
            _column.ViewWidth = width;
        }
    }
}
