/*
 * Stores, finds and deletes single-order templates by name through an Entity Framework Core
 * context passed in from outside, which this class neither creates nor disposes. AddTemplate and
 * RemoveTemplate save at once, while SaveChanges commits edits made to templates obtained from
 * SOTemplateByName. The static Build method describes the template entity on a ModelBuilder. It
 * gives the entity a hidden integer key and maps its tolerances, cells and columns as owned value
 * types stored with the template.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using ElriNex.Domain.TemplateSingleOrderAggregate;

namespace ElriNex.Persistence
{
    public sealed class TemplateSingleOrderRepository : ITemplateSingleOrderRepository
    {
        private readonly GarnoViaDbContext _context;

        public TemplateSingleOrderRepository(GarnoViaDbContext context)
        {
            _context = context;
        }

        /// <summary>
        /// The Select is returned without materializing, so the query runs against the database
        /// again each time the sequence is enumerated.
        /// </summary>
        public IEnumerable<string> TemplateNames
        {
            get { return _context.SingleOrderTemplates.Select(o => o.Name); }
        }

        /// <summary>
        /// Returns null when no template has the name. If several share it, only the first match is
        /// returned, since nothing here enforces unique names.
        /// </summary>
        public TemplateSingleOrder? SOTemplateByName(string name)
        {
            return _context.SingleOrderTemplates.FirstOrDefault(o => o.Name == name);
        }

        /// <summary>
        /// SaveChanges on the shared context also writes any other pending changes, not only this
        /// new template.
        /// </summary>
        public void AddTemplate(TemplateSingleOrder orderTemplate)
        {
            _context.SingleOrderTemplates.Add(orderTemplate);
            _context.SaveChanges();
        }

        /// <summary>
        /// An unknown name is ignored and nothing is saved. When names repeat, only the first match
        /// is removed.
        /// </summary>
        public void RemoveTemplate(string name)
        {
            var item = _context.SingleOrderTemplates.FirstOrDefault(so => so.Name == name);
            if (item is not null)
            {
                _context.SingleOrderTemplates.Remove(item);
                _context.SaveChanges();
            }
        }

        /// <summary>
        /// Persists pending changes on the context, such as edits to a template returned by
        /// SOTemplateByName under default change tracking.
        /// </summary>
        public void SaveChanges()
        {
            _context.SaveChanges();
        }

        public static void Build(ModelBuilder modelBuilder)
        {
            var orderTemplateEntity = modelBuilder.Entity<TemplateSingleOrder>();

            // ID is a shadow property. It exists only in the model, not on TemplateSingleOrder,
            // and is generated by the database on insert.
            orderTemplateEntity.Property<int>("ID").ValueGeneratedOnAdd();
            orderTemplateEntity.HasKey("ID");

            // Tolerances is an owned type whose ten values are saved and loaded only as part of
            // their template.
            orderTemplateEntity.OwnsOne(t => t.Tolerances, tt =>
            {
                tt.Property(t => t.WidthPlus);
                tt.Property(t => t.WidthMinus);
                tt.Property(t => t.HeightPlus);
                tt.Property(t => t.HeightMinus);
                tt.Property(t => t.ThicknessPlus);
                tt.Property(t => t.ThicknessMinus);
                tt.Property(t => t.AnglePlus);
                tt.Property(t => t.AngleMinus);
                tt.Property(t => t.OutOfSquarePlus);
                tt.Property(t => t.OutOfSquareMinus);
            });

            // Each cell property is configured as its own owned instance, so each one belongs to
            // exactly one template.
            orderTemplateEntity.OwnsOne(t => t.CellOrderName);
            orderTemplateEntity.OwnsOne(t => t.CellPackListTemplate);
            orderTemplateEntity.OwnsOne(t => t.CellPartLabelTemplate);
            orderTemplateEntity.OwnsOne(t => t.CellTestThickness);
            orderTemplateEntity.OwnsOne(t => t.CellBillingCustomerName);
            orderTemplateEntity.OwnsOne(t => t.CellBillingAddress1);
            orderTemplateEntity.OwnsOne(t => t.CellBillingAddress2);
            orderTemplateEntity.OwnsOne(t => t.CellBillingCity);
            orderTemplateEntity.OwnsOne(t => t.CellBillingState);
            orderTemplateEntity.OwnsOne(t => t.CellBillingZip);
            orderTemplateEntity.OwnsOne(t => t.CellBillingCountry);
            orderTemplateEntity.OwnsOne(t => t.CellBillingPhone);
            orderTemplateEntity.OwnsOne(t => t.CellBillingEmail);
            orderTemplateEntity.OwnsOne(t => t.CellShippingCustomerName);
            orderTemplateEntity.OwnsOne(t => t.CellShippingAddress1);
            orderTemplateEntity.OwnsOne(t => t.CellShippingAddress2);
            orderTemplateEntity.OwnsOne(t => t.CellShippingCity);
            orderTemplateEntity.OwnsOne(t => t.CellShippingState);
            orderTemplateEntity.OwnsOne(t => t.CellShippingZip);
            orderTemplateEntity.OwnsOne(t => t.CellShippingCountry);
            orderTemplateEntity.OwnsOne(t => t.CellShippingPhone);
            orderTemplateEntity.OwnsOne(t => t.CellShippingEmail);
            orderTemplateEntity.OwnsOne(t => t.CellUserDefined);

            // Columns is owned and itself owns one entry per column, nesting owned types two
            // levels deep. All of them belong to the template.
            orderTemplateEntity.OwnsOne(t => t.Columns, tc =>
            {
                tc.OwnsOne(t => t.ColumnLineItemId);
                tc.OwnsOne(t => t.ColumnPartId);
                tc.OwnsOne(t => t.ColumnQuantityRequired);
                tc.OwnsOne(t => t.ColumnWidth);
                tc.OwnsOne(t => t.ColumnHeight);
                tc.OwnsOne(t => t.ColumnThickness);
                tc.OwnsOne(t => t.ColumnUserMessage);
                tc.OwnsOne(t => t.ColumnCustom01);
                tc.OwnsOne(t => t.ColumnCustom02);
                tc.OwnsOne(t => t.ColumnCustom03);
                tc.OwnsOne(t => t.ColumnCustom04);
                tc.OwnsOne(t => t.ColumnCustom05);
                tc.OwnsOne(t => t.ColumnCustom06);
                tc.OwnsOne(t => t.ColumnCustom07);
                tc.OwnsOne(t => t.ColumnCustom08);
                tc.OwnsOne(t => t.ColumnCustom09);
                tc.OwnsOne(t => t.ColumnCustom10);
                tc.OwnsOne(t => t.ColumnCustom11);
                tc.OwnsOne(t => t.ColumnCustom12);
                tc.OwnsOne(t => t.ColumnCustom13);
                tc.OwnsOne(t => t.ColumnCustom14);
                tc.OwnsOne(t => t.ColumnCustom15);
                tc.OwnsOne(t => t.ColumnCustom16);
                tc.OwnsOne(t => t.ColumnCustom17);
                tc.OwnsOne(t => t.ColumnCustom18);
            });
        }
    }
}
