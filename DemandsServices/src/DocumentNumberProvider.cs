using Demands.Common;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.DocumentTypes;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Services;

/// <summary>
/// Gives new document numbers: the year and month of today and the next value of that month's
/// counter ("2412.345").
/// </summary>
public class DocumentNumberProvider(IServiceScopeFactory scopeFactory)
{
    public DocumentNumber GetNewNumber()
    {
        var now = SystemTime.Now;
        var prefix = now.ToString("yyMM");
        using var scope = scopeFactory.CreateScope();
        var value = scope.ServiceProvider.GetRequiredService<IDocumentNumberDataService>().ReserveNumber(prefix);
        return new DocumentNumber(prefix, value);
    }
}
