/*
 * Persists Order aggregates through an Entity Framework Core context and supplies the model
 * mapping for Order, LineItem and MeasuredPart. Reads go through OrderNames and OrderByName, which
 * loads an order together with its line items and their measured parts. AddOrder and RemoveOrder
 * save immediately, edits to loaded orders are written by SaveChanges, and DeleteAll goes to the
 * database directly. The static Build method configures a ModelBuilder with a hidden integer ID
 * key on each entity, owned value groups stored with the order, and required one-to-many links
 * through hidden foreign keys.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ElriNex.Domain.OrderAggregate;

namespace ElriNex.Persistence;

/// <summary>
/// The injected context is the only state the repository holds, so entities returned by OrderByName
/// stay tracked by it, and a later SaveChanges call writes whatever was changed on them.
/// </summary>
public sealed class OrderRepository(GarnoViaDbContext context) : IOrderRepository
{
    private readonly GarnoViaDbContext _context = context;

    /// <summary>
    /// This is a deferred query that selects only the Name column. Each enumeration runs a new
    /// database query, and duplicate names come back as they are stored.
    /// </summary>
    public IEnumerable<string> OrderNames => _context.Orders.Select(o => o.Name);

    /// <summary>
    /// Include and ThenInclude load the whole graph in the same query, so callers can walk
    /// LineItems and MeasuredParts without further loads. When no order matches, FirstOrDefault
    /// returns null. When several orders share the name, no ordering fixes which one is returned.
    /// </summary>
    public Order OrderByName(string name)
    {
        return _context.Orders
            .Include(o => o.LineItems)
                .ThenInclude(lineItem => lineItem.MeasuredParts)
            .Where(o => o.Name == name)
            .FirstOrDefault();
    }

    /// <summary>
    /// Add marks the order and every line item and measured part reachable from it as Added.
    /// SaveChanges then inserts them and fills in the database-generated ID values. It also saves
    /// any other change pending in the same context.
    /// </summary>
    public void AddOrder(Order order)
    {
        _context.Orders.Add(order);
        _context.SaveChanges();
    }

    /// <summary>
    /// Because both child relationships are required, EF Core's default cascade also deletes the
    /// tracked line items and measured parts of the removed order. An order loaded by OrderByName
    /// has all of them tracked.
    /// </summary>
    public void RemoveOrder(Order order)
    {
        _context.Orders.Remove(order);
        _context.SaveChanges();
    }

    /// <summary>
    /// Writes edits made to tracked entities, for example fields changed on an order returned by
    /// OrderByName, to the database in one call.
    /// </summary>
    public void SaveChanges()
    {
        _context.SaveChanges();
    }

    public void DeleteAll()
    {
        // ExecuteDelete sends a single DELETE for the Orders table without loading or tracking
        // entities and without needing SaveChanges. Orders already tracked by the context are not
        // updated and remain in memory. Child rows depend on the database's foreign-key delete
        // rule.
        _context.Orders.ExecuteDelete();
    }

    /// <summary>
    /// Being static, this can run while the context's model is being built, before any repository
    /// instance exists. It must cover all three entity types, because the queries and cascades
    /// above rely on these keys and relationships.
    /// </summary>
    internal static void Build(ModelBuilder modelBuilder)
    {
        EntityTypeBuilder<Order> orderConfig = modelBuilder.Entity<Order>();
        // ID is a shadow property that exists only in the model and the change tracker, not on
        // Order. The database assigns it on insert, and it is then declared as the key.
        orderConfig.Property<int>("ID").ValueGeneratedOnAdd();
        orderConfig.HasKey("ID");
        orderConfig.Property(o => o.Name);
        orderConfig.Property(o => o.MeasurementUnits);
        orderConfig.Property(o => o.PackListTemplate);
        orderConfig.Property(o => o.PartLabelTemplate);
        orderConfig.Property(o => o.TestThicknessDim);
        orderConfig.Property(o => o.UserDefined);
        // Owned types are stored in the Orders table by default, with column names prefixed by the
        // navigation, such as Tolerances_WidthPlus. They have no identity of their own and are
        // loaded with the order.
        orderConfig.OwnsOne(o => o.Tolerances, ot =>
        {
            ot.Property(t => t.WidthPlus);
            ot.Property(t => t.WidthMinus);
            ot.Property(t => t.HeightPlus);
            ot.Property(t => t.HeightMinus);
            ot.Property(t => t.ThicknessPlus);
            ot.Property(t => t.ThicknessMinus);
            ot.Property(t => t.AnglePlus);
            ot.Property(t => t.AngleMinus);
            ot.Property(t => t.OutOfSquarePlus);
            ot.Property(t => t.OutOfSquareMinus);
        });
        // Billing Customer
        orderConfig.OwnsOne(o => o.BillingCustomer, obc =>
        {
            obc.Property(bc => bc.Name);
            obc.Property(bc => bc.Address1);
            obc.Property(bc => bc.Address2);
            obc.Property(bc => bc.City);
            obc.Property(bc => bc.State);
            obc.Property(bc => bc.Zip);
            obc.Property(bc => bc.ContactName);
            obc.Property(bc => bc.Phone);
            obc.Property(bc => bc.Country);
            obc.Property(bc => bc.Email);
        });
        // Shipping Customer
        orderConfig.OwnsOne(o => o.ShippingCustomer, osc =>
        {
            osc.Property(sc => sc.Name);
            osc.Property(sc => sc.Address1);
            osc.Property(sc => sc.Address2);
            osc.Property(sc => sc.City);
            osc.Property(sc => sc.State);
            osc.Property(sc => sc.Zip);
            osc.Property(sc => sc.ContactName);
            osc.Property(sc => sc.Phone);
            osc.Property(sc => sc.Country);
            osc.Property(sc => sc.Email);
        });
        // Column: LineItemId
        orderConfig.OwnsOne(o => o.ColumnLineItemId, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: PartId
        orderConfig.OwnsOne(o => o.ColumnPartId, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: QuantityRequired
        orderConfig.OwnsOne(o => o.ColumnQuantityRequired, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: QuantityMeasured
        orderConfig.OwnsOne(o => o.ColumnQuantityMeasured, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: Width
        orderConfig.OwnsOne(o => o.ColumnWidth, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: Height
        orderConfig.OwnsOne(o => o.ColumnHeight, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: Thickness
        orderConfig.OwnsOne(o => o.ColumnThickness, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserMessage
        orderConfig.OwnsOne(o => o.ColumnUserMessage, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserDefined01
        orderConfig.OwnsOne(o => o.ColumnCustom01, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserDefined02
        orderConfig.OwnsOne(o => o.ColumnCustom02, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserDefined03
        orderConfig.OwnsOne(o => o.ColumnCustom03, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserDefined04
        orderConfig.OwnsOne(o => o.ColumnCustom04, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserDefined05
        orderConfig.OwnsOne(o => o.ColumnCustom05, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserDefined06
        orderConfig.OwnsOne(o => o.ColumnCustom06, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserDefined07
        orderConfig.OwnsOne(o => o.ColumnCustom07, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserDefined08
        orderConfig.OwnsOne(o => o.ColumnCustom08, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserDefined09
        orderConfig.OwnsOne(o => o.ColumnCustom09, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserDefined10
        orderConfig.OwnsOne(o => o.ColumnCustom10, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserDefined11
        orderConfig.OwnsOne(o => o.ColumnCustom11, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserDefined12
        orderConfig.OwnsOne(o => o.ColumnCustom12, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserDefined13
        orderConfig.OwnsOne(o => o.ColumnCustom13, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserDefined14
        orderConfig.OwnsOne(o => o.ColumnCustom14, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserDefined15
        orderConfig.OwnsOne(o => o.ColumnCustom15, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserDefined16
        orderConfig.OwnsOne(o => o.ColumnCustom16, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserDefined17
        orderConfig.OwnsOne(o => o.ColumnCustom17, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // Column: UserDefined18
        orderConfig.OwnsOne(o => o.ColumnCustom18, oc =>
        {
            oc.Property(c => c.Name);
            oc.Property(c => c.ViewWidth);
        });
        // The shadow foreign key OrderID links each line item to its order. IsRequired means a
        // line item cannot be saved without an order and makes deletes cascade by default. Field
        // access mode, set below, makes EF read and write the collection through its backing
        // field. It must follow HasMany, because FindNavigation finds nothing until the navigation
        // is defined.
        orderConfig.HasMany(o => o.LineItems)
            .WithOne(li => li.Order)
            .HasForeignKey("OrderID")
            .IsRequired();
        // Configure the backing field for LineItems
        orderConfig.Metadata
            .FindNavigation(nameof(Order.LineItems))
            .SetPropertyAccessMode(PropertyAccessMode.Field);

        EntityTypeBuilder<LineItem> lineItemConfig = modelBuilder.Entity<LineItem>();
        // Line items get their own shadow ID key. OrderID is filled from the parent's key by
        // relationship fixup when the graph is saved, so callers never set it.
        lineItemConfig.Property<int>("ID").ValueGeneratedOnAdd();
        lineItemConfig.Property<int>("OrderID").ValueGeneratedOnAdd();
        lineItemConfig.HasKey("ID");
        // Each property named here becomes a column of the line item table, and a property left
        // out of this list is not mapped explicitly.
        lineItemConfig.Property(li => li.LineNumber);
        lineItemConfig.Property(li => li.PartId);
        lineItemConfig.Property(li => li.QuantityRequired);
        lineItemConfig.Property(li => li.Width);
        lineItemConfig.Property(li => li.Height);
        lineItemConfig.Property(li => li.Thickness);
        lineItemConfig.Property(li => li.UserMessage);
        // User-Defined items
        lineItemConfig.Property(li => li.UserDefined01);
        lineItemConfig.Property(li => li.UserDefined02);
        lineItemConfig.Property(li => li.UserDefined03);
        lineItemConfig.Property(li => li.UserDefined04);
        lineItemConfig.Property(li => li.UserDefined05);
        lineItemConfig.Property(li => li.UserDefined06);
        lineItemConfig.Property(li => li.UserDefined07);
        lineItemConfig.Property(li => li.UserDefined08);
        lineItemConfig.Property(li => li.UserDefined09);
        lineItemConfig.Property(li => li.UserDefined10);
        lineItemConfig.Property(li => li.UserDefined11);
        lineItemConfig.Property(li => li.UserDefined12);
        lineItemConfig.Property(li => li.UserDefined13);
        lineItemConfig.Property(li => li.UserDefined14);
        lineItemConfig.Property(li => li.UserDefined15);
        lineItemConfig.Property(li => li.UserDefined16);
        lineItemConfig.Property(li => li.UserDefined17);
        lineItemConfig.Property(li => li.UserDefined18);

        // The same pattern links measured parts to their line item through the shadow key
        // LineItemID, with the collection also accessed through its backing field.
        lineItemConfig.HasMany(li => li.MeasuredParts)
            .WithOne(mp => mp.LineItem)
            .HasForeignKey("LineItemID")
            .IsRequired();
        // Configure the backing field for MeasuredParts
        lineItemConfig.Metadata
            .FindNavigation(nameof(LineItem.MeasuredParts))
            .SetPropertyAccessMode(PropertyAccessMode.Field);

        // Measured parts are the leaf of the graph. They are loaded by the ThenInclude in
        // OrderByName and removed by cascade with their line item.
        EntityTypeBuilder<MeasuredPart> measuredPartConfig = modelBuilder.Entity<MeasuredPart>();
        measuredPartConfig.Property<int>("ID").ValueGeneratedOnAdd();
        measuredPartConfig.Property<int>("LineItemID").ValueGeneratedOnAdd();
        measuredPartConfig.HasKey("ID");
        measuredPartConfig.Property(mp => mp.Width);
        measuredPartConfig.Property(mp => mp.Height);
        measuredPartConfig.Property(mp => mp.Thickness);
        measuredPartConfig.Property(mp => mp.Angle);
        measuredPartConfig.Property(mp => mp.OutOfSquare);
        measuredPartConfig.Property(mp => mp.PartMeasuredRotated);

        // The in-spec flags are stored as plain columns next to the raw measurements. The mapping
        // keeps no link between them, so whatever the entity holds at save time is what gets
        // persisted.
        measuredPartConfig.Property(mp => mp.WidthInSpec);
        measuredPartConfig.Property(mp => mp.HeightInSpec);
        measuredPartConfig.Property(mp => mp.ThicknessInSpec);
        measuredPartConfig.Property(mp => mp.AngleInSpec);
        measuredPartConfig.Property(mp => mp.OutOfSquareInSpec);

        // The error values are stored in the same way, as independent columns taken from the
        // entity when it is saved.
        measuredPartConfig.Property(mp => mp.WidthError);
        measuredPartConfig.Property(mp => mp.HeightError);
        measuredPartConfig.Property(mp => mp.ThicknessError);
        measuredPartConfig.Property(mp => mp.AngleError);
        measuredPartConfig.Property(mp => mp.OutOfSquareError);

        measuredPartConfig.Property(mp => mp.MeasuredTime);

        // These fields record which instance of a part was measured and how it was measured, and
        // they are persisted with every measurement row.
        measuredPartConfig.Property(mp => mp.PartInstanceNumber);
        measuredPartConfig.Property(mp => mp.ManuallyMeasured);
        measuredPartConfig.Property(mp => mp.MeasuredByOperator);
    }
}
