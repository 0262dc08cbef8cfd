using ElriNex.Persistence;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace ElriNex.Application;

/// <summary>
/// The one place that opens a station's database file: it applies the migrations, which live in
/// this assembly, and seeds the default settings (rooted in the file's folder) and axes.
/// </summary>
internal static class StationDatabase
{
    public static GarnoViaDbContext Open(string path)
    {
        var options = new DbContextOptionsBuilder<GarnoViaDbContext>()
            .UseSqlite(new SqliteConnectionStringBuilder { DataSource = path }.ToString(),
                sqlite => sqlite.MigrationsAssembly(typeof(StationDatabase).Assembly.GetName().Name))
            .Options;

        var context = new GarnoViaDbContext(options);
        context.Database.Migrate();
        new SettingsRepository(context).SerializeDefaultSettings(Path.GetDirectoryName(Path.GetFullPath(path))!);
        new ProRfAxisConfigurationRepository(context).SerializeDefaultAxes();
        return context;
    }
}
