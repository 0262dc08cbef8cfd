/*
 * Stores operator logins through an EF Core context: it lists names, adds, deletes and re-PINs
 * logins, and checks a PIN against what is stored. HashPin writes each PIN as a salted PBKDF2
 * string, and PinMatches rebuilds that string from the stored salt to compare. Every write saves
 * changes at once.
 */
using System.Security.Cryptography;
using System.Text;
using Microsoft.EntityFrameworkCore;
using ElriNex.Domain.OperatorLoginAggregate;

namespace ElriNex.Persistence;

public sealed class OperatorLoginRepository
    : IOperatorLoginRepository
{
    /// <summary>
    /// A PIN is stored as this prefix, the Base64 salt, a colon and the Base64 PBKDF2 (SHA-256)
    /// hash of the PIN, never as the PIN itself.
    /// </summary>
    private const string PinHashPrefix = "pbkdf2:";
    /// <summary>
    /// Used both to hash and to verify, and the stored string does not record it, so changing it
    /// makes every hashed PIN already stored fail to match.
    /// </summary>
    private const int PinHashIterations = 600_000;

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
            return PinMatches(login.Pin, pin);

        return false;
    }

    public bool AddOperator(string name, string? pin)
    {
        // A name already present returns false and writes nothing, so names stay distinct.
        bool newName = !context.OperatorLogins.Any(
            o => o.Name == name);

        if (newName)
        {
            context.OperatorLogins
                .Add(new OperatorLogin(name, HashPin(pin)));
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

        // The login is swapped for a new entity with the same name, so the row gets a newly
        // generated ID; both changes are saved together.
        context.Remove(login);
        context.Add(new OperatorLogin(login.Name, HashPin(pin)));
        context.SaveChanges();
    }

    /// <summary>
    /// A null PIN (none set yet) stays null.
    /// </summary>
    private static string? HashPin(string? pin, byte[]? salt = null)
    {
        if (pin is null)
            return null;

        // A salt is passed only when verifying; otherwise 16 fresh random bytes make the same PIN
        // hash differently each time.
        salt ??= RandomNumberGenerator.GetBytes(16);
        var hash = Rfc2898DeriveBytes.Pbkdf2(pin, salt, PinHashIterations, HashAlgorithmName.SHA256, 32);
        return $"{PinHashPrefix}{Convert.ToBase64String(salt)}:{Convert.ToBase64String(hash)}";
    }

    /// <summary>
    /// A stored PIN without the prefix was written before PINs were hashed and is compared as it is.
    /// </summary>
    private static bool PinMatches(string? stored, string pin)
    {
        if (stored is null || !stored.StartsWith(PinHashPrefix))
            return stored == pin;

        // "pbkdf2:<salt>:<hash>" splits into three parts and Base64 has no colon, so index 1 is
        // the salt.
        var salt = Convert.FromBase64String(stored.Split(':')[1]);
        return CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(HashPin(pin, salt)!), Encoding.ASCII.GetBytes(stored));
    }

    internal static void Build(ModelBuilder modelBuilder)
    {
        var loginConfig = modelBuilder.Entity<OperatorLogin>();

        // Lookups go by Name, but the table key is this int, set by name and generated on insert.
        loginConfig.Property<int>("ID").ValueGeneratedOnAdd();
        loginConfig.HasKey("ID");

        loginConfig.Property(l => l.Name);
        loginConfig.Property(l => l.Pin);
    }
}
