/*
 * Serves autocomplete lookups: a custom model binder turns the POST body into a concrete
 * IAutocompleteQuery, the controller logs which query class arrived and lets the query execute
 * itself.
 */
using Demands.Application.Autocompletes;
using Demands.Application.View.DTO;
using Demands.Web.Common;
using Microsoft.AspNetCore.Mvc;
using Serilog;
using System.Threading.Tasks;

namespace Demands.Web.Controllers;

[Route("api/v2/autocompletes")]
public sealed class AutocompleteViewController : BaseViewController, IViewController
{
    private IDiagnosticContext diagnosticContext;
    
    public AutocompleteViewController(IDiagnosticContext diagnosticContext)
    {
        this.diagnosticContext = diagnosticContext;
    }
    
    [HttpPost]
    [Route("Get")]
    public async Task<AutocompleteQueryResult> Get([ModelBinder(BinderType = typeof(AutocompleteQueryModelBinder))] IAutocompleteQuery query, System.Threading.CancellationToken ct)
    {
        // GetType().Name gives the runtime class, not the interface, so request logs show which
        // query kind ran.
        diagnosticContext.Set("QueryType", query.GetType().Name);
        return await query.Execute(ct);
    }
}
