/*
 * Executes one API document command inside a transaction keyed by the command's DocumentId. The
 * public Handle first obtains the document. It creates a new one when the DTO is a create command
 * or carries one; otherwise it loads the existing one, bypassing the cache. It then dispatches on
 * the DTO's runtime type to a typed handler. Each handler converts the DTO into a domain command
 * bound to that document and runs it through IDocumentService. Answer and request links open a
 * nested transaction on the linked document. AutoMapper failures on the generic path are rethrown
 * as ValidationException.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Documents;
using Demands.DTO.Command;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Types;
using Solo.Toolbox.Extensions;

namespace Demands.Application.Api;

public class DocumentCommandApiHandler : BaseService
{
    /// <summary>
    /// Dependencies are resolved from the Service locator on each access, and the handler is
    /// created with new by DocumentApiService.
    /// </summary>
    private static IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();
    private static ICatalogService<Contractor> ContractorsData => Service<ICatalogService<Contractor>>.GetInstance();
    private IDocumentTypeProvider DocumentTypeProvider => Service<IDocumentTypeProvider>.GetInstance();

    public async Task Handle(DocumentCommandApiDTO apiDTO)
    {

        // Obtaining or creating the document and running the command both happen inside this
        // transaction; the lambda hands the document back to ExecuteTransaction.
        await DocumentApi.ExecuteTransaction(apiDTO.DocumentId, async () =>
        {
            var document = await GetOrCreateDocument(apiDTO);

            await Handle(apiDTO, document);

            return document;
        });
    }

    private async Task Handle(DocumentCommandApiDTO apiDTO, Document document)
    {
        // The Save case binds to the generic Handle<T> overload, because no overload takes
        // SaveDocumentCommandApiDTO directly. Any DTO type without a case goes through the default
        // mapping path.
        switch (apiDTO)
        {
            case CreateDemandCommandApiDTO dto:
            {
                await Handle(dto, document);
                break;
            }
            case SendToApprovementDemandCommandApiDTO dto:
            {
                await Handle(dto, document);
                break;
            }
            case SetAnswerDocumentCommandApiDTO dto:
            {
                await Handle(dto, document);
                break;
            }
            case SetRequestDocumentCommandApiDTO dto:
            {
                await Handle(dto, document);
                break;
            }
            case SaveDocumentCommandApiDTO dt:
            {
                await Handle(dt, document);
                break;
            }
            case RegisterDocumentCommandApiDTO dt:
            {
                await Handle(dt, document);
                break;
            }
            default:
            {
                // A DTO without its own case is mapped straight to a command. Only
                // AutoMapperMappingException is caught and converted by Throw; other exceptions
                // pass through unchanged.
                try
                {
                    var command = apiDTO.FromApiDTO(document);
                    await DocumentApi.ExecuteCommand(command);
                }
                catch (AutoMapperMappingException ex)
                {
                    Throw(ex);
                }

                break;
            }
        }
    }
    
    /// <summary>
    /// A register request may embed a create command. When it does, that command is run first on
    /// the document GetOrCreateDocument just created, and then the document is registered.
    /// </summary>
    private async Task Handle(RegisterDocumentCommandApiDTO apiDTO, Document document)
    {
        if (apiDTO.CreateCommand is not null)
        {
            await Handle(apiDTO.CreateCommand, document);
        }
        // The explicit type argument selects the generic save handler; without it this call would
        // resolve to this same overload and recurse forever.
        await Handle<RegisterDocumentCommandApiDTO>(apiDTO, document);
    }

    private async Task Handle<T>(T apiDTO, Document document) where T : SaveBaseDocumentCommandApiDTO
    {
        // If the contractorId custom field holds a Contractor object, it is created or updated in
        // the contractor catalog first and takes the returned id before the command is built.
        var contractor = document.CustomFields.GetOrDefault("contractorId") as Contractor;
        if (contractor is not null)
        {
            contractor.Id = await ContractorsData.CreateOrUpdate(contractor);
        }

        var command = apiDTO.FromApiDTO(document);
        await DocumentApi.ExecuteCommand(command);
    }
    
    private async Task Handle(SendToApprovementDemandCommandApiDTO apiDTO, Document document)
    {
        if (apiDTO.CreateCommand is not null)
        {
            // As with register, an embedded create command runs before the approvement command, on
            // the document created for it.
            await Handle(apiDTO.CreateCommand, document);
        }

        var command = apiDTO.FromApiDTO(document);
        await DocumentApi.ExecuteCommand(command);
    }

    private async Task Handle(CreateDemandCommandApiDTO apiDTO, Document document)
    {
        // The create DTO is converted to its edit form and executed as an edit command on the
        // newly created document.
        var command = apiDTO.ToEditApiDTO().FromApiDTO(document);
        await DocumentApi.ExecuteCommand(command);
    }

    private async Task Handle(SetAnswerDocumentCommandApiDTO viewDTO, Document document)
    {
        // The command is built against the current document first. The answer document is then
        // loaded, attached and the command executed inside a second transaction keyed by
        // AnswerDocumentId.
        var setAnswerCommand = viewDTO.FromApiDTO<SetAnswerDocumentCommand>(document);

        await DocumentApi.ExecuteTransaction(viewDTO.AnswerDocumentId, async () =>
        {
            var answer = await GetDocument(viewDTO.AnswerDocumentId);
            setAnswerCommand.Answer = answer;
            await DocumentApi.ExecuteCommand(setAnswerCommand);
            return answer;
        });
    }

    private async Task Handle(SetRequestDocumentCommandApiDTO viewDTO, Document document)
    {
        var setRequestCommand = viewDTO.FromApiDTO<SetRequestDocumentCommand>(document);

        await DocumentApi.ExecuteTransaction(viewDTO.RequestDocumentId, async () =>
        {
            var request = await GetDocument(viewDTO.RequestDocumentId);
            setRequestCommand.Request = request;
            await DocumentApi.ExecuteCommand(setRequestCommand);
            return request;
        });
    }

    /// <summary>
    /// Every path ends in ValidationException. A KeyNotFoundException inner cause reports its own
    /// message, a nested mapping exception is unwound recursively, and anything else reports the
    /// outer message. For example, mapping wrapping mapping wrapping KeyNotFound recurses once and
    /// reports the KeyNotFound message.
    /// </summary>
    private void Throw(Exception mapping)
    {
        if (mapping.InnerException is System.Collections.Generic.KeyNotFoundException keyEx)
        {
            throw new ValidationException("Ошибка конвертации: " + keyEx.Message);
        }

        if (mapping.InnerException is AutoMapperMappingException)
        {
            Throw(mapping.InnerException);
        }
        throw new ValidationException("Ошибка конвертации: " + mapping.Message);
    }

    //Для сохранения в черновиках commandDto не существует несуществующих документов, поэтому нужно создать документ
    private async Task<Document> GetOrCreateDocument(DocumentCommandApiDTO apiDTO)
    {
        // A create DTO always gets a new document. Approvement and register DTOs get one only when
        // CreateCommand is set, and every other DTO needs an existing document.
        if (apiDTO is CreateDemandCommandApiDTO createApiDto)
        {
            return await CreateDocumentSafe(createApiDto);
        }
        if (apiDTO is SendToApprovementDemandCommandApiDTO sApiDto && sApiDto.CreateCommand is not null)
        {
            return await CreateDocumentSafe(sApiDto.CreateCommand);
        }
        if (apiDTO is RegisterDocumentCommandApiDTO rApiDto && rApiDto.CreateCommand is not null)
        {
            return await CreateDocumentSafe(rApiDto.CreateCommand);
        }

        return await GetDocument(apiDTO.DocumentId);
    }

    /// <summary>
    /// The existence check reads past the cache, so a second create with an id already stored is
    /// rejected with ValidationException.
    /// </summary>
    private async Task<Document> CreateDocumentSafe(CreateDemandCommandApiDTO apiDTO)
    {
        var doc = await DocumentApi.GetBypassCache(apiDTO.DocumentId);

        if (doc is not null)
        {
            throw new ValidationException("Документ с таким id уже существует");
        }

        return await CreateDocument(apiDTO);
    }

    private async Task<Document> CreateDocument(CreateDemandCommandApiDTO apiDTO)
    {
        var docType = DocumentTypeProvider.GetType(apiDTO.DocumentType.Id);

        // The new document takes the client-supplied DocumentId and is created for the current
        // User.Profile.
        var document = await DocumentApi.CreateNewDocument(docType, User.Profile, apiDTO.DocumentId);

        return document;
    }

    private async Task<Document> GetDocument(Guid documentId)
    {
        // A missing document raises InvalidOperationException here, not the
        // DocumentNotFoundException used in DocumentApiService.
        var document = await DocumentApi.GetBypassCache(documentId);

        if (document is null)
        {
            throw new InvalidOperationException();
        }

        return document;
    }
}
