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
    /// A list of names with a row of buttons under it. A button's action gets the dialog and the
    /// selected name (null when none is selected); the names are read again after it.
    /// </summary>
    public static void List(IWin32Window owner, string title, Func<IEnumerable<string>> names, params (string Text, Action<IWin32Window, string?> Action)[] buttons)
    {
        using var form = new Form() { Text = title, Size = new Size(420, 360), StartPosition = FormStartPosition.CenterParent };
        var list = new ListBox() { Dock = DockStyle.Fill };
        var row = new FlowLayoutPanel() { Dock = DockStyle.Bottom, AutoSize = true };
        void reload()
        {
            list.Items.Clear();
            list.Items.AddRange(names().ToArray<object>());
        }
        foreach (var (text, action) in buttons)
        {
            var button = new Button() { Text = text, AutoSize = true };
            button.Click += (_, _) => { action(form, list.SelectedItem as string); reload(); };
            row.Controls.Add(button);
        }

        form.Controls.Add(list);
        form.Controls.Add(row);
        reload();
        form.ShowDialog(owner);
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
