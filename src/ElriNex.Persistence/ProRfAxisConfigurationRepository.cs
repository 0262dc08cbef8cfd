/*
 * Reads and seeds the four axis configuration rows, keyed by ids 1 to 4, through the shared
 * database context. DeserializeAxisConfiguration returns whatever rows exist and fills gaps with
 * objects built in memory. SerializeDefaultAxes inserts only the rows that are missing and then
 * saves. Each method carries its own set of default values.
 */
using Microsoft.EntityFrameworkCore;
using ElriNex.Domain.ProRfAxisConfigurationAggregate;

namespace ElriNex.Persistence
{
    public class ProRfAxisConfigurationRepository : IProRfAxisConfigurationRepository
    {
        GarnoViaDbContext context;

        public ProRfAxisConfigurationRepository(GarnoViaDbContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Each lookup is its own query. A missing row yields a default object that is never added
        /// to the context, so SaveChanges here does not write it. The tuple holds the rows for id
        /// 1, id 2, id 4 and id 3, in that order, so the third element is the id 4 row.
        /// </summary>
        public (ProRfAxisConfiguration Cx, ProRfAxisConfiguration Cz, ProRfAxisConfiguration Rx, ProRfAxisConfiguration Rz) DeserializeAxisConfiguration()
        {
            var widthAxisConfiguration = GetConfiguration(1) ?? new ProRfAxisConfiguration()
            {
                Id = 1,
                DatumPreset = 232.75
            };

            var heightAxisConfiguration = GetConfiguration(2) ?? new ProRfAxisConfiguration()
            {
                Id = 2,
                Scale = -1
            };

            var zaxisConfiguration = GetConfiguration(3) ?? new ProRfAxisConfiguration()
            {
                Id = 3,
                AxialVerticalOffset = 85.75,
                DatumPreset = 90.00,
                IsAxial = true,
            };

            var angleAxisConfiguration = GetConfiguration(4) ?? new ProRfAxisConfiguration()
            {
                Id = 4
            };

            return (widthAxisConfiguration, heightAxisConfiguration, angleAxisConfiguration, zaxisConfiguration);
        }

        public void SerializeDefaultAxes()
        {
            // Looks up the id in the database and adds the object only when no row has it, so
            // existing rows keep their stored values.
            void addNotExists(ProRfAxisConfiguration configuration)
            {
                var configInRepo = context.AxisConfigurations.FirstOrDefault(o => o.Id == configuration.Id);

                if (configInRepo is null)
                {
                    context.AxisConfigurations.Add(configuration);
                }
            }

            addNotExists(new ProRfAxisConfiguration() { Id = 1 });

            addNotExists(new ProRfAxisConfiguration() { Id = 2, Scale = -1.0d, DatumPreset = 215.9 });

            addNotExists(new ProRfAxisConfiguration() { Id = 3, AxialVerticalOffset = 85.75, DatumPreset = 90.0d, IsAxial = true });

            addNotExists(new ProRfAxisConfiguration() { Id = 4 });

            // One save writes all rows added above; if none were missing, it has nothing to write.
            context.SaveChanges();
        }

        public void SaveChanges() => context.SaveChanges();
        internal static void Build(ModelBuilder modelBuilder) => modelBuilder.Entity<ProRfAxisConfiguration>();

        /// <summary>
        /// Returns null when no row has the id, which triggers the fallback objects in
        /// DeserializeAxisConfiguration.
        /// </summary>
        ProRfAxisConfiguration? GetConfiguration(int id) => context.AxisConfigurations.FirstOrDefault(o => o.Id == id);
    }
}
