/*
 * Extends Template with one settable Url string property.
 */
using Demands.Services.Public;

namespace Demands.Services.Templates;

public class ResetPasswordTemplate : Template
{
    public string Url { get; set; }
}
