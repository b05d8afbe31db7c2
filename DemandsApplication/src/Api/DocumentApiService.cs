/*
 * Serves the document API: it builds a blank create-command for a document type, returns details,
 * executable commands and history, executes commands, reserves numbers and renders a PDF download.
 * When the client application is the tablet, the details-by-id, executable-commands, execute and
 * download calls go to DocumentTabletApiService. Blank, details by number, ReserveNumber and
 * GetHistory have no such branch and run here for every client. Methods that touch a document
 * resolve the current user's profile on it, and most store that profile with
 * User.SetOperationProfile so the rest of the request runs under it. Each command execution goes
 * to a new DocumentCommandApiHandler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.DTO.Command;
using Demands.DTO.DocumentDetails;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.DocumentParts;
using Demands.Services.Extensions;
using Demands.Services.Templates;
using Demands.Services.Types;
using Solo.Toolbox.Extensions;

namespace Demands.Application.Api;

public class DocumentApiService : BaseService, IDocumentApiService
{
    private readonly IDocumentService _documentService;
    private readonly IDocumentTypeProvider _typeProvider;
    private readonly DocumentNumberProvider _numberProvider;
    /// <summary>
    /// Handles calls from the tablet client application; each method that checks ClientApplication
    /// returns this service's result unchanged.
    /// </summary>
    private readonly DocumentTabletApiService _tabletService;
    private readonly IDocumentTemplateService _templateService;
    private readonly DocumentPartResolver  _partProvider;

    public DocumentApiService(IDocumentService documentApi, 
        IDocumentTypeProvider documentTypeProvider, 
        DocumentNumberProvider documentNumberProvider,
        DocumentTabletApiService documentTabletService, 
        IDocumentTemplateService documentTemplateService,
        DocumentPartResolver partProvider)
    {
        _documentService = documentApi;
        _typeProvider = documentTypeProvider;
        _numberProvider = documentNumberProvider;
        _tabletService = documentTabletService;
        _templateService = documentTemplateService;
        _partProvider = partProvider;
    }

    public CreateDemandCommandApiDTO Blank(Guid documentTypeId)
    {
        var docType = _typeProvider.GetType(documentTypeId);

        // A type id that resolves to the UnknownDocument model type is reported as not found.
        if (docType.ModelType == typeof(UnknownDocument))
        {
            throw new NotFoundException("Тип документа не найден");
        }

        if (!docType.CanCreateDocument(User.AggregatedProfile.MainProfile))
        {
            throw new ValidationException("Данный тип недоступен");
        }

        var document = docType.CreateDraft(User.AggregatedProfile.MainProfile);
        // The blank comes from the type's edit action for the main profile. It is mapped to the
        // edit DTO and then converted to the create form, and only the first blank produced is
        // used.
        var blank = document.Type.EditAction.CreateBlanks(document, User.AggregatedProfile.MainProfile, true).FirstOrDefault();
        var dto = blank.ToApiDTO<EditDemandCommandApiDTO>();

        return dto.ToCreateApiDTO();
    }

    public async Task<DocumentDetailsApiDTO> GetDetails(Guid id, bool checkAccess)
    {
        // Tablet clients get only the id forwarded, so checkAccess plays no part for them.
        if (UserService.ClientApplication == WellKnownApplication.Tablet)
        {
            return await _tabletService.GetDetails(id);
        }

        var document = await _documentService.Get(id);
        if (document is null)
        {
            throw new DocumentNotFoundException();
        }

        // With checkAccess the lookup goes through GetProfileAndEnsureAccess, otherwise through
        // GetProfile alone. Either way the result becomes the operation profile for the rest of
        // the request.
        var profile = checkAccess ? document.GetProfileAndEnsureAccess(User.AggregatedProfile) : document.GetProfile(User.AggregatedProfile);
        User.SetOperationProfile(profile);
        
        var result = document.ToDetailsApiDTO();

        return result;
    }

    /*
     *
     * Доступные команды
     */
    public async Task<List<DocumentCommandApiDTO>> GetExecutableCommands(Guid documentId)
    {
        if (UserService.ClientApplication == WellKnownApplication.Tablet)
        {
            return await _tabletService.GetExecutableCommands(documentId);
        }

        var document = await _documentService.Get(documentId);
        if (document is null)
        {
            throw new DocumentNotFoundException();
        }

        // Unlike GetDetails, a user with no profile on the document gets an empty list rather than
        // an exception, and the operation profile is left unchanged.
        var profile = document.GetProfile(User.AggregatedProfile);
        if (profile is null)
        {
            return new List<DocumentCommandApiDTO>();
        }

        User.SetOperationProfile(profile);

        // Each command blank available to this profile on the document is mapped to its API DTO.
        var commands = _documentService.GetAllCommandsBlanksFor(document, profile);
        var result = commands.Select(x => x.ToApiDTO()).ToList();

        return result;
    }
    
    /*
    *
    * Получить данные документа  (исп. для запроса на документ по документу)
    */
    public async Task<DocumentDetailsApiDTO> GetDetails(string documentNumber, bool checkAccess)
    {
        // The lookup is by number through DocumentStorage rather than _documentService, and there
        // is no tablet branch, so tablet clients are also served here.
        var document = await DocumentStorage.GetByNumber(documentNumber);
        if (document is null)
        {
            throw new DocumentNotFoundException();
        }

        var profile = checkAccess
            ? document.GetProfileAndEnsureAccess(User.AggregatedProfile)
            : document.GetProfile(User.AggregatedProfile);

        User.SetOperationProfile(profile);
        
        var result = document.ToDetailsApiDTO();

        return result;
    }

    /*
     * Выполнить команду
     * */
    public async Task ExecuteCommand(DocumentCommandApiDTO apiDTO)
    {
        if (UserService.ClientApplication == WellKnownApplication.Tablet)
        {
            await _tabletService.ExecuteCommand(apiDTO);
            return;
        }
        // The operation profile comes from the request's ProfileId instead of being resolved from
        // the document, and it is set before the handler runs.
        User.SetOperationProfile(apiDTO.ProfileId);
        var command = new DocumentCommandApiHandler();
        await command.Handle(apiDTO);
    }

    /*
    *
    * Зарезервировать номер
    */
    public string ReserveNumber()
    {
        // Returns the provider's next number as a string; nothing here attaches it to a document.
        var number = _numberProvider.GetNewNumber();
        return number.ToString();
    }

    /*
    *
    * Получить историю документа
    */
    public async Task<List<DocumentHistoryItemApiDTO>> GetHistory(Guid id, bool checkAccess)
    {
        var document = await _documentService.Get(id);
        var profile = checkAccess
            ? document.GetProfileAndEnsureAccess(User.AggregatedProfile)
            : document.GetProfile(User.AggregatedProfile);

        User.SetOperationProfile(profile);

        // History is returned newest first, ordered by each item's Date.
        var result = document.History.OrderByDescending(x => x.Date).Select(x => x.ToApiDTO()).ToList();
        return result;
    }

    public async Task<AttachmentFile> Download(DownloadDocumentApiDTO dto, CancellationToken ct)
    {
        if (UserService.ClientApplication == WellKnownApplication.Tablet)
        {
            return await _tabletService.Download(dto, ct);
        }

        var document = await _documentService.Get(dto.DocumentId);

        // This call is made only for its access check; the returned profile is discarded and no
        // operation profile is set.
        document.GetProfileAndEnsureAccess(User.AggregatedProfile);

        var part = _partProvider.ResolveDocumentTemplate(document);

        // The template part resolved for the document is rendered to PDF by the template service.
        var stream = await _templateService.GetPdfAsync(part, ct);

        // An empty stream is treated as a failed render and raises InvalidOperationException
        // instead of returning an empty file.
        if (stream.Length == 0)
        {
            throw new InvalidOperationException();
        }

        // The file is named after the document number, so number 1042 gives 1042.pdf.
        return new AttachmentFile
        {
            FileName = $"{document.Number}.pdf",
            FileStream = stream
        };
    }
}
