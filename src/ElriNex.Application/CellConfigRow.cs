namespace ElriNex.Application;

using ElriNex.Domain.TemplateSingleOrderAggregate;

/// <summary>
/// Row editor for a cell address.
/// </summary>
internal sealed class CellConfigRow
{
    /// <summary>
    /// The parent panel for this row.
    /// </summary>
    public TableLayoutPanel Parent { get; }

    /// <summary>
    /// The name of the cell.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Checks whether the current row value is valid.
    /// </summary>
    private bool _rowValid;

    /// <summary>
    /// Checks whether the current column value is valid.
    /// </summary>
    private bool _colValid;

    /// <summary>
    /// Checks whether the current starting position value is valid.
    /// </summary>
    public bool HasValidData => _rowValid && _colValid
        && (Cell.Row >= 0 && Cell.Column >= 0
        || Cell.Row == -1 && Cell.Column == -1);

    /// <summary>
    /// The current cell.
    /// </summary>
    public TemplateCell Cell { get; private set; }

    /// <summary>
    /// Builds the label, row box and column box and appends them as one new row of the panel at
    /// rowIndex. An unset coordinate is stored as -1 and shown as an empty box; set ones are shown
    /// 1-based and stored 0-based.
    /// </summary>
    public CellConfigRow(TableLayoutPanel panel, int rowIndex, string name, TemplateCell cell, bool required = false)
    {
        Parent = panel;
        Name = name;
        Cell = cell;

        // The boxes start from values already in the cell, so both parts count as valid until the
        // user types something unparsable.
        _rowValid = true;
        _colValid = true;

        var label = new Label()
        {
            Text = required ? name + " *" : name,
            Font = required ? new Font("Segoe UI", 12, FontStyle.Bold) : new Font("Segoe UI", 12, FontStyle.Regular),
            AutoSize = true,
            Anchor = AnchorStyles.Right
        };

        var rowBox = new TextBox()
        {
            Text = cell.Row >= 0 ? $"{cell.Row + 1}" : "" // 1-based
        };

        rowBox.TextChanged += OnRowChanged;

        var colBox = new TextBox()
        {
            Text = cell.Column >= 0 ? ColumnAddress(cell.Column + 1) : "" // 1-based
        };

        colBox.TextChanged += OnColChanged;

        panel.RowCount++;
        panel.RowStyles.Add(new RowStyle(SizeType.Percent, 42));
        panel.Controls.Add(label, 0, rowIndex);
        panel.Controls.Add(rowBox, 1, rowIndex);
        panel.Controls.Add(colBox, 2, rowIndex);
    }

    /// <summary>
    /// Event handler invoked when starting row position changes.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Event arguments.</param>
    private void OnRowChanged(object? sender, EventArgs e)
    {
        var box = sender as TextBox;

        if (box!.Text.Length == 0)
        {
            _rowValid = true;
            // Clearing the box unsets the row, so HasValidData then needs the column cleared as
            // well, because it accepts only both set or both -1.
            Cell = Cell with { Row = -1 };
            return;
        }

        // A failed parse leaves Cell holding the last good row, so callers must check HasValidData
        // rather than trust Cell alone. Typing "0" stores -1 and a negative number stores below
        // -1, and HasValidData rejects both unless the column is also -1 in the first case.
        _rowValid = int.TryParse(box.Text, out var row);

        if (_rowValid)
        {
            Cell = Cell with { Row = row - 1 }; // 0-based
        }
    }

    /// <summary>
    /// Event handler invoked when starting column position changes.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Event arguments.</param>
    private void OnColChanged(object? sender, EventArgs e)
    {
        var box = sender as TextBox;

        if (box!.Text.Length == 0)
        {
            _colValid = true;
            Cell = Cell with { Column = -1 };
            return;
        }

        _colValid = TryParseColumnNumber(box.Text, out var column);

        if (_colValid)
        {
            Cell = Cell with { Column = column - 1 }; // 0-based
        }
    }

    /// <summary>
    /// Converts a column number to an Excel column letter address.
    /// </summary>
    /// <param name="col">The column number (1-based).</param>
    /// <returns>Returns the column address.</returns>
    public static string ColumnAddress(int col)
    {
        // A column of 1 to 26 maps straight to 'A' to 'Z', since 'A' is 65.
        if (col <= 26)
        {
            return Convert.ToChar(col + 64).ToString();
        }

        var div = col / 26;
        var mod = col % 26;

        // There is no zero digit in letter addresses, so a remainder of 0 means a trailing 'Z'
        // with one less carried. For example, 52 gives div 2 and mod 0, which becomes "A" + "Z" =
        // "AZ".
        if (mod == 0)
        {
            mod = 26;

            div -= 1;
        }

        return ColumnAddress(div) + ColumnAddress(mod);
    }

    /// <summary>
    /// Converts letters to numbers:
    /// A = 1, B = 2, C = 3, ...
    /// AA = 27, AB = 28, AC = 29, ...
    /// AAA = 703, AAB = 704, AAC = 705, ...
    /// </summary>
    /// <param name="colAddress">The column letters.</param>
    /// <param name="res">The resulting number (1-based).</param>
    public static bool TryParseColumnNumber(string colAddress, out int res)
    {
        colAddress = colAddress.ToUpperInvariant();
        res = 0;
        var col = new int[colAddress.Length];

        for (var i = 0; i < colAddress.Length; i++)
        {
            if (!char.IsAsciiLetter(colAddress[i]))
            {
                return false;
            }

            // After upper-casing, 'A' to 'Z' become 1 to 26.
            col[i] = Convert.ToInt32(colAddress[i]) - 64;
        }

        var digit = 1;

        // Read right to left as base 26. For example, "AB" is 1*26 + 2 = 28. An empty string
        // returns true with 0, and very long input can overflow int.
        for (var i = col.Length - 1; i >= 0; i--)
        {
            res += col[i] * digit;
            digit *= 26;
        }

        return true;
    }
}
