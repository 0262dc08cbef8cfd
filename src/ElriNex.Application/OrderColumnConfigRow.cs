/*
 * Builds one row of a TableLayoutPanel that pairs a caption with a text box for a column
 * reference, and keeps a zero-based Column in step with the typed text. An empty box sets Column
 * to -1; unparseable text sets HasValidData false and leaves Column at its last good value.
 */
namespace ElriNex.Application;
internal sealed class OrderColumnConfigRow {
  public TableLayoutPanel Parent { get; }
  public string Name { get; private init; }
  public int Column { get; private set; }

  public bool HasValidData { get; private set; }

  public OrderColumnConfigRow(TableLayoutPanel panel, int rowIndex, string name, int column, bool required = false) {
    Parent = panel;
    Name = name;
    Column = column;
    HasValidData = true;

    Label caption = new() { Text = required ? name + " *" : name, Font = required ? new Font("Segoe UI", 12, FontStyle.Bold) : new Font("Segoe UI", 12, FontStyle.Regular), AutoSize = true, Anchor = AnchorStyles.Left };
    // Column is zero-based, so it is shifted up by one before CellConfigRow.ColumnAddress; a
    // negative column shows an empty box.
    TextBox columnTextBox = new() { Text = Column >= 0 ? CellConfigRow.ColumnAddress(Column + 1) : "", AutoSize = true, Anchor = AnchorStyles.Left };
    columnTextBox.TextChanged += OnColChanged;

    panel.RowCount++;
    panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 42f));

    panel.Controls.Add(caption, 0, rowIndex);
    panel.Controls.Add(columnTextBox, 1, rowIndex);
  }

  private void OnColChanged(object? sender, EventArgs e) {
    TextBox columnTextBox = (sender as TextBox)!;
    if (columnTextBox.Text.Length == 0) {
      HasValidData = true;
      Column = -1;
      return;
    }
    HasValidData = CellConfigRow.TryParseColumnNumber(columnTextBox.Text, out int value);
    if (HasValidData) {
      // Parsed values are one-based, so 1 becomes Column 0.
      Column = value - 1;
    }
  }
}
