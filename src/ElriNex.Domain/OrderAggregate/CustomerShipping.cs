namespace ElriNex.Domain.OrderAggregate;

/// <summary>
/// Immutable shipping record, shaped like CustomerBilling: contactName sits between zip and phone
/// in the parameters.
/// </summary>
public sealed class CustomerShipping(string name, string address1, string address2, string city, string state, string zip, string contactName, string phone, string country, string email)
{
    public string Name { get; } = name;
    public string Address1 { get; } = address1;
    public string Address2 { get; } = address2;
    public string City { get; } = city;
    public string State { get; } = state;
    public string Zip { get; } = zip;
    public string ContactName { get; } = contactName;
    public string Phone { get; } = phone;
    public string Country { get; } = country;
    public string Email { get; } = email;
}
