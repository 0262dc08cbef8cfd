/*
 * Stores, finds and deletes multi-order templates by name through a shared Entity Framework Core
 * context, and defines how the template type maps to the database. Adding and removing a template
 * commit at once. Edits to a loaded template stay pending until SaveChanges is called on the same
 * context. The static Build method configures the model: it adds a shadow integer key and maps the
 * tolerances and column settings as owned types.
 */
using Microsoft.EntityFrameworkCore;
using ElriNex.Domain.CommonValueObjects;
using ElriNex.Domain.TemplateMultiOrderAggregate;
using ElriNex.Domain.TemplateSingleOrderAggregate;

namespace ElriNex.Persistence;
public sealed class TemplateMultiOrderRepository : ITemplateMultiOrderRepository
{
    private readonly GarnoViaDbContext context;

    public TemplateMultiOrderRepository(GarnoViaDbContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// The query is deferred, so each enumeration sends a new query to the context rather than
    /// reusing earlier results.
    /// </summary>
    public IEnumerable<string> TemplateNames => this.context.MultiOrderTemplates.Select(o => o.Name);

    public TemplateMultiOrder? MOTemplateByName(string name)
    {
        // Returns null when nothing matches. Uniqueness of names is not checked here, so with
        // duplicates the row the database returns first wins.
        return this.context.MultiOrderTemplates.FirstOrDefault(o => o.Name == name);
    }

    public void AddTemplate(TemplateMultiOrder orderTemplate)
    {
        context.MultiOrderTemplates.Add(orderTemplate);
        // SaveChanges on the shared context commits every pending tracked change, not only this
        // new template.
        context.SaveChanges();
    }

    public void RemoveTemplate(string name)
    {
        TemplateMultiOrder? multiOrder = this.context.MultiOrderTemplates.FirstOrDefault(mo => mo.Name == name);
        // An unknown name is ignored and nothing is saved. With duplicate names only the first
        // match is removed.
        if (multiOrder != null)
        {
            context.MultiOrderTemplates.Remove(multiOrder);
            context.SaveChanges();
        }
    }

    public void SaveChanges()
    {
        context.SaveChanges();
    }

    internal static void Build(ModelBuilder modelBuilder)
    {
        var orderTemplate = modelBuilder.Entity<TemplateMultiOrder>();
        // "ID" is a shadow property absent from the domain class, and its value is generated on
        // insert.
        orderTemplate.Property<int>("ID").ValueGeneratedOnAdd();
        orderTemplate.HasKey("ID");
        orderTemplate.OwnsOne(t => t.Tolerances, tt =>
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
        // Columns has its own shadow key, and each column setting is an owned value nested inside
        // it.
        orderTemplate.OwnsOne(t => t.Columns, tc =>
        {
            tc.Property<int>("ID").ValueGeneratedOnAdd();
            tc.HasKey("ID");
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
