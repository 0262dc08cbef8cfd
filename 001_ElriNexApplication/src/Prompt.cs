namespace ElriNex.Application;

using ElriNex.Domain.OperatorLoginAggregate;

/// <summary>
/// Small dialogs built in code: labelled fields with OK and Cancel.
/// </summary>
internal static class Prompt
{
    /// <summary>
    /// Shows the fields and returns their texts on OK, or null on Cancel.
    /// </summary>
    public static string[]? Ask(IWin32Window? owner, string title, params (string Label, Control Field)[] fields)
    {
        using var form = new Form()
        {
            Text = title,
            FormBorderStyle = FormBorderStyle.FixedDialog,
            StartPosition = owner is null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent,
            AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink,
            MinimizeBox = false,
            MaximizeBox = false
        };

        var panel = new TableLayoutPanel() { ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
        foreach (var (label, field) in fields)
        {
            field.Width = 260;
            panel.Controls.Add(new Label() { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            panel.Controls.Add(field);
        }

        var ok = new Button() { Text = "OK", DialogResult = DialogResult.OK };
        var cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel };
        panel.Controls.Add(ok);
        panel.Controls.Add(cancel);
        form.Controls.Add(panel);
        form.AcceptButton = ok;
        form.CancelButton = cancel;

        return form.ShowDialog(owner) == DialogResult.OK ? fields.Select(f => f.Field.Text).ToArray() : null;
    }

    /// <summary>
    /// A drop-down list of the given names, the first one selected.
    /// </summary>
    public static ComboBox Choice(IEnumerable<string> names)
    {
        var box = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
        box.Items.AddRange(names.ToArray<object>());
        if (box.Items.Count > 0)
        {
            box.SelectedIndex = 0;
        }
        return box;
    }

    /// <summary>
    /// Asks for an operator and PIN until they match; false when the user cancels.
    /// </summary>
    public static bool LogIn(IOperatorLoginRepository operators)
    {
        while (Ask(null, "Operator Login", ("Operator", Choice(operators.OperatorNames)), ("PIN", new TextBox() { UseSystemPasswordChar = true })) is [var name, var pin])
        {
            if (operators.AuthenticateOperator(name, pin))
            {
                return true;
            }
            MessageBox.Show("The operator or the PIN is wrong.", "Operator Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        return false;
    }
}
