using ElriNex.Application;
using ElriNex.Persistence;

namespace ElriNex.Tests;

/// <summary>
/// A station database in a temporary folder, opened the way the program opens it.
/// </summary>
public sealed class TempStation : IDisposable
{
    public string Folder { get; } = Directory.CreateTempSubdirectory("elrinex").FullName;
    public string Path => System.IO.Path.Combine(Folder, "station.db");

    internal GarnoViaDbContext Open() => StationDatabase.Open(Path);

    public void Dispose()
    {
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        Directory.Delete(Folder, true);
    }

    internal static StreamReader Reader(string text) => new(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(text)));
}
