namespace Demands.Services.Jobs;

/// <summary>A granted request for a password reset (or a registration confirmation): whom to mail and the token.</summary>
public class RequestPasswordResetResult
{
    public Guid UserId { get; set; }

    public string Email { get; set; }

    public string PasswordResetToken { get; set; }
}
