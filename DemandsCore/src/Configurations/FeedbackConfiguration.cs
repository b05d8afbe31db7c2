using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations;

/// <summary>
/// Settings of user feedback.
/// </summary>
public class FeedbackConfiguration : ICustomConfiguration
{
    /// <summary>Addresses that receive feedback by mail; feedback by mail is off when empty.</summary>
    public List<string> Emails { get; set; } = new();
}
