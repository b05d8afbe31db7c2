/*
 * Template data carrying only the URL for a registration confirmation.
 */
namespace Demands.Services.Templates;

public class RegistrationConfirmationTemplate : Template
{
    public string Url { get; set; }
}
