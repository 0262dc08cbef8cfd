using Microsoft.EntityFrameworkCore;
using ElriNex.Domain.OperatorLoginAggregate;

namespace ElriNex.Persistence;

public sealed class OperatorLoginRepository
    : IOperatorLoginRepository
{
    private GarnoViaDbContext context;

    public OperatorLoginRepository(GarnoViaDbContext context)
    {
        this.context = context;
    }

    public IEnumerable<string> OperatorNames
        => context.OperatorLogins.Select(o => o.Name);

    public bool AuthenticateOperator(string name, string pin)
    {
        var login = context.OperatorLogins
            .FirstOrDefault(o => o.Name == name);

        if (login is not null)
            return login.Pin == pin;

        return false;
    }

    public bool AddOperator(string name, string pin)
    {
        bool newName = !context.OperatorLogins.Any(
            o => o.Name == name);

        if (newName)
        {
            context.OperatorLogins
                .Add(new OperatorLogin(name, pin));
            context.SaveChanges();
        }

        return newName;
    }

    public void DeleteOperator(string name)
    {
        var login = context.OperatorLogins
            .FirstOrDefault(o => o.Name == name);

        if (login is null)
            return;

        context.OperatorLogins.Remove(login);
        context.SaveChanges();
    }

    public void SetOperatorPin(string name, string pin)
    {
        var login = context.OperatorLogins
            .FirstOrDefault(o => o.Name == name);

        if (login is null)
            return;

        context.Remove(login);
        context.Add(new OperatorLogin(login.Name, pin));
        context.SaveChanges();
    }

    internal static void Build(ModelBuilder modelBuilder)
    {
        var l = modelBuilder.Entity<OperatorLogin>();

        l.Property<int>("ID").ValueGeneratedOnAdd();
        l.HasKey("ID");

        l.Property(l => l.Name);
        l.Property(l => l.Pin);
    }
}
