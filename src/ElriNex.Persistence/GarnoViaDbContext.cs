/*
 * Entity Framework Core context for the persistence layer. It exposes one set per stored aggregate
 * plus the two key/value settings tables, and leaves each entity's mapping to a static Build
 * method on the matching repository.
 */
using Microsoft.EntityFrameworkCore;
using ElriNex.Domain.OperatorLoginAggregate;
using ElriNex.Domain.OrderAggregate;
using ElriNex.Domain.ProRfAxisConfigurationAggregate;
using ElriNex.Domain.TemplateMultiOrderAggregate;
using ElriNex.Domain.TemplateSingleOrderAggregate;

namespace ElriNex.Persistence;

//! Entity Framework database context
public sealed class GarnoViaDbContext :DbContext
{
    /// <summary>
    /// The provider and connection come entirely from the injected options; the context configures
    /// neither itself.
    /// </summary>
    public GarnoViaDbContext(DbContextOptions<GarnoViaDbContext> options)
        : base(options) { }

    /// <summary>
    /// Each null! only silences the nullable-reference warning; the DbContext base assigns these
    /// sets, so they are ready after construction.
    /// </summary>
    public DbSet<Order> Orders { get; private set; } = null!;
    public DbSet<TemplateSingleOrder> SingleOrderTemplates { get; private set; } = null!;
    public DbSet<TemplateMultiOrder> MultiOrderTemplates { get; private set; } = null!;
    public DbSet<OperatorLogin> OperatorLogins { get; private set; } = null!;

    public DbSet<ProRfAxisConfiguration> AxisConfigurations { get; private set; } = null!;

    public DbSet<SettingsIntegral> SettingsIntegral { get; private set; } = null!;
    public DbSet<SettingsString> SettingsString { get; private set; } = null!;

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        OrderRepository.Build(modelBuilder);
        TemplateSingleOrderRepository.Build(modelBuilder);
        TemplateMultiOrderRepository.Build(modelBuilder);
        OperatorLoginRepository.Build(modelBuilder);
        ProRfAxisConfigurationRepository.Build(modelBuilder);
        SettingsRepository.Build(modelBuilder);
    }
}
