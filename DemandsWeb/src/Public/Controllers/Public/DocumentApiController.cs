/*
 * Public document API, reachable under two route prefixes, as a thin layer over three services.
 * IDocumentApiService handles details, commands, history, blanks, number reservation and
 * downloads. IDocumentTypeApiService searches types. IDocumentSearchApiService handles token
 * definitions, search, count and token search. The autocomplete actions build application-layer
 * queries directly, run them with a mapping to API DTOs and re-wrap each result item into a typed
 * AutocompleteItemApiDTO. ExecuteCommand receives the command as raw JSON text and deserializes it
 * itself with Newtonsoft settings, so the custom converter applies. Most actions record ids or
 * options on the request's diagnostic context before calling a service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Demands.Application.Api;
using Demands.Application.Autocompletes.Appointments;
using Demands.Application.Public.Api;
using Demands.Common;
using Demands.DTO;
using Demands.DTO.DocumentDetails;
using Demands.DTO.Command;
using Demands.DTO.Search;
using Demands.Web.Common;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Demands.Web.Common.Filters;
using Newtonsoft.Json;
using Serilog;
using Serilog.Context;

namespace Demands.Web.Public.Controllers.Public;

[Route("public/api/v3/DocumentApiService")]
[Route("public/api/v3/DocumentClientApiService")]
public class DocumentApiController : BaseApiController
{
    private readonly IDocumentApiService documentApiService;
    private readonly IDocumentTypeApiService documentTypeService;
    private readonly IDocumentSearchApiService searchService;
    private readonly IDiagnosticContext diagnosticContext;

    public DocumentApiController(
        IDocumentApiService documentApiService,
        IDocumentTypeApiService documentTypeService,
        IDocumentSearchApiService searchService,
        IDiagnosticContext diagnosticContext)
    {
        this.documentApiService = documentApiService;
        this.documentTypeService = documentTypeService;
        this.searchService = searchService;
        this.diagnosticContext = diagnosticContext;
    }

    [HttpGet]
    [Route("DocumentDetails")]
    [Route("GetDetails")]
    public async Task<DocumentDetailsApiDTO> DocumentDetails(System.Guid documentId)
    {
        return await documentApiService.GetDetails(documentId, true);
    }

    [HttpGet]
    [Route("GetExecutableCommands")]
    public async Task<List<DocumentCommandApiDTO>> GetExecutableCommands(System.Guid documentId)
    {
        return await documentApiService.GetExecutableCommands(documentId);
    }

    [HttpGet]
    [Route("GetBlank")]
    public Task<CreateDemandCommandApiDTO> GetBlank(System.Guid documentTypeId)
    {
        // Blank returns a ValueTask; AsTask adapts it to this action's Task signature without an
        // extra await.
        return documentApiService.Blank(documentTypeId).AsTask();
    }

    [HttpPost]
    [Route("ExecuteCommand")]
    [AuthorizeImpersonation]
    public async Task ExecuteCommand([FromBody] string commandDto)
    {
        // The raw JSON is logged before parsing, so a payload that fails to deserialize is still
        // on the request's log event.
        diagnosticContext.Set("CommandJson", commandDto);
        // NullValueHandling.Ignore leaves a property at its default when the JSON gives null;
        // DateTimeZoneHandling.Local converts parsed UTC or offset times to the server's local
        // time.
        JsonSerializerSettings settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            DateTimeZoneHandling = DateTimeZoneHandling.Local
        };
        settings.Converters.Add(new JsonDocumentCommandConverter());

        DocumentCommandApiDTO command = JsonConvert.DeserializeObject<DocumentCommandApiDTO>(commandDto, settings);

        diagnosticContext.SetCommandType(command.Type);
        diagnosticContext.SetDocumentId(command.DocumentId);

        // Only a failing request has the whole command object attached to its log; a successful
        // one keeps just type and document id. `throw;` rethrows with the original stack trace.
        try
        {
            await documentApiService.ExecuteCommand(command);
        }
        catch
        {
            diagnosticContext.SetCommand(command);
            throw;
        }
    }

    [HttpGet]
    [Route("GetHistory")]
    public async Task<List<DocumentHistoryItemApiDTO>> GetHistory(System.Guid documentId)
    {
        return await documentApiService.GetHistory(documentId, true);
    }

    [HttpGet]
    [Route("SearchTypes")]
    public Task<List<DocumentTypeApiDTO>> SearchTypes(string term)
    {
        return documentTypeService.Search(term).AsTask();
    }

    [HttpPost]
    [Route("SearchReceivers")]
    public async Task<List<AutocompleteItemApiDTO<Demands.DTO.Employee.AppointmentApiDTO>>> SearchReceivers([FromBody] AutocompleteApiDTO dto)
    {
        // Run maps each found item with ToApiDTO; the Where keeps only items that are
        // AutocompleteItem<object> and drops others silently. The cast of Value throws
        // InvalidCastException if the mapping produced something other than AppointmentApiDTO.
        var query = new DocumentReceiverAutocompleteQuery { Term = dto.Term };
        var result = await query.Run(_ => _.ToApiDTO());
        return result.Items.Where(_ => _ is Application.Autocompletes.AutocompleteItem<object>)
            .Select(_ => (Application.Autocompletes.AutocompleteItem<object>)_)
            .Select(_ => new AutocompleteItemApiDTO<Demands.DTO.Employee.AppointmentApiDTO>
            {
                Value = (Demands.DTO.Employee.AppointmentApiDTO)_.Value,
                Comment = _.Comment,
                IsAvailable = _.IsAvailable
            }).ToList();
    }

    [HttpPost]
    [Route("SearchInnerApprovers")]
    public async Task<List<AutocompleteItemApiDTO<Demands.DTO.Employee.AppointmentApiDTO>>> SearchInnerApprovers([FromBody] AutocompleteApiDTO dto)
    {
        // The receiver search pattern again, with the inner-employee approver query.
        var query = new DocumentInnerEmployeeApproverAutocompleteQuery { Term = dto.Term };
        var result = await query.Run(_ => _.ToApiDTO());
        return result.Items.Where(_ => _ is Application.Autocompletes.AutocompleteItem<object>)
            .Select(_ => (Application.Autocompletes.AutocompleteItem<object>) _)
            .Select(_ => new AutocompleteItemApiDTO<Demands.DTO.Employee.AppointmentApiDTO>
            {
                Value = (Demands.DTO.Employee.AppointmentApiDTO) _.Value,
                Comment = _.Comment,
                IsAvailable = _.IsAvailable
            }).ToList();
    }

    [HttpPost]
    [Route("SearchOuterApprovers")]
    public async Task<List<AutocompleteItemApiDTO<Demands.DTO.Employee.AppointmentApiDTO>>> SearchOuterApprovers([FromBody] AutocompleteApiDTO dto)
    {
        // The receiver search pattern again, with the outer approver query.
        var query = new DocumentOuterApproverAutocompleteQuery { Term = dto.Term };
        var result = await query.Run(_ => _.ToApiDTO());
        return result.Items.Where(_ => _ is Application.Autocompletes.AutocompleteItem<object>)
            .Select(_ => (Application.Autocompletes.AutocompleteItem<object>) _)
            .Select(_ => new AutocompleteItemApiDTO<Demands.DTO.Employee.AppointmentApiDTO>
            {
                Value = (Demands.DTO.Employee.AppointmentApiDTO) _.Value,
                Comment = _.Comment,
                IsAvailable = _.IsAvailable
            }).ToList();
    }

    [HttpPost]
    [Route("SearchContractors")]
    public async Task<List<AutocompleteItemApiDTO<ContractorApiDTO>>> Contractors([FromBody] AutocompleteApiDTO dto)
    {
        // The same filtering and re-wrapping, with values cast to ContractorApiDTO instead of an
        // appointment.
        var query = new Application.Autocompletes.ContractorAutocompleteQuery { Term = dto.Term };
        var result = await query.Run(_ => _.ToApiDTO());
        return result.Items.Where(_ => _ is Application.Autocompletes.AutocompleteItem<object>)
            .Select(_ => (Application.Autocompletes.AutocompleteItem<object>)_)
            .Select(_ => new AutocompleteItemApiDTO<ContractorApiDTO>
            {
                Value = (ContractorApiDTO)_.Value,
                Comment = _.Comment,
                IsAvailable = _.IsAvailable
            }).ToList();
    }

    [HttpGet]
    [Route("GetTokenDefinitions")]
    public List<TokenDefinitionApiDTO> GetTokenDefinitions()
    {
        // Synchronous: the token definitions come back from the service without awaiting.
        return searchService.GetTokenTypes();
    }

    [HttpPost]
    [Route("Search")]
    public async Task<List<DocumentListItemApiDTO>> Search([FromBody] DocumentSearchOptionsApiDTO dto, System.Threading.CancellationToken ct)
    {
        diagnosticContext.Set("TabId", dto);
        diagnosticContext.Set("Skip", dto.Skip);
        diagnosticContext.Set("Count", dto.Count);
        // The true argument makes Serilog destructure the token collection into structured
        // properties instead of logging its ToString.
        diagnosticContext.Set("Tokens", dto.Tokens, true);

        return await searchService.Search(dto, ct);
    }

    [HttpPost]
    [Route("Count")]
    public async Task<int> Count([FromBody] DocumentCountOptionsApiDTO options, CancellationToken ct)
    {
        return await searchService.Count(options, ct);
    }

    [HttpPost]
    [Route("SearchTokens")]
    public async Task<List<TokenApiDTO>> SearchTokens([FromBody] TokenSearchOptionsApiDTO dto, CancellationToken ct)
    {
        diagnosticContext.Set("Term", dto);
        // The DTO is destructured here too, so the selected tokens appear as structured data in
        // the log.
        diagnosticContext.Set("SelectedTokens", dto, true);
        return await searchService.SearchTokens(dto, ct);
    }
    
    [HttpPost]
    [Route("ReserveNumber")]
    [Demands.Web.Common.Filters.AuthorizeImpersonation]
    public string ReserveNumber()
    {
        // Synchronous, and guarded by AuthorizeImpersonation like the other state-changing
        // actions.
        return documentApiService.ReserveNumber();
    }

    [HttpGet]
    [Route("Download")]
    public async Task<DemandsFileResult> Download([FromQuery] DownloadDocumentApiDTO dto, CancellationToken ct)
    {
        // The document id is recorded first, so it is logged even if the download fails.
        diagnosticContext.SetDocumentId(dto.DocumentId);
        var image = await documentApiService.Download(dto, ct);
        return new DemandsFileResult(image);
    }
}
