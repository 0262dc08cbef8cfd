namespace ElriNex.Domain.SettingsAggregate;

/// <summary>
/// Immutable mail account and message used to send pack lists.
/// </summary>
public sealed class EmailSettings(string email, string password, string smtpServer, int smtpPort, bool smtpSsl, string subject, string body)
{
    public string Email { get; } = email;
    public string Password { get; } = password;
    public string SmtpServer { get; } = smtpServer;
    public int SmtpPort { get; } = smtpPort;
    public bool SmtpSsl { get; } = smtpSsl;
    public string Subject { get; } = subject;
    public string Body { get; } = body;
}
