namespace Demands.Core.Model.Commands.Documents;

/// <summary>Redirects a one-time pass request. Callers only name this command (history icons); its fields are the document type's.</summary>
public class RedirectOneTimePassRequestCommand : DocumentCommand
{
}
