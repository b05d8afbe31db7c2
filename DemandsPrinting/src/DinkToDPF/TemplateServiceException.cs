/*
 * An exception type that carries a message and, optionally, an inner exception, with no members of
 * its own.
 */
namespace Demands.Printing.DinkToDPF;

public class TemplateServiceException : Exception
{
    public TemplateServiceException(string message)
        : base(message) { }

    public TemplateServiceException(string message, Exception innerException)
        : base(message, innerException) { }
}
