namespace ElriNex.Application;

using ElriNex.Persistence;

internal static class Program
{
    /// <summary>
    /// Opens the station database named by the first argument, else ElriNex\ElriNex.db under the
    /// user's local application data, asks for an operator login when the settings want one and
    /// runs the main window.
    /// </summary>
    [STAThread]
    private static void Main(string[] args)
    {
        var path = args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ElriNex", "ElriNex.db");
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path))!);

        ApplicationConfiguration.Initialize();
        using var context = StationDatabase.Open(path);
        var settings = new SettingsRepository(context).DeserializeSettings();

        if (settings.DoOperatorLogin && !Prompt.LogIn(new OperatorLoginRepository(context)))
        {
            return;
        }

        System.Windows.Forms.Application.Run(new MainForm(context, settings));
    }
}
