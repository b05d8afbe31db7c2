/*
 * Declares the document operations of the public API, all in API DTOs: a creation command blank
 * for a document type, a document's details, history and executable commands, executing a command,
 * reserving a number, and downloading a file with cancellation.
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

public interface IDocumentApiService
{
	CreateDemandCommandApiDTO Blank(Guid documentTypeId);

	Task<DocumentDetailsApiDTO> GetDetails(Guid id, bool checkAccess);

	Task<List<DocumentCommandApiDTO>> GetExecutableCommands(Guid documentId);

	Task ExecuteCommand(DocumentCommandApiDTO apiDTO);

	/// <summary>
	/// Blank and this member answer synchronously; the others return tasks.
	/// </summary>
	string ReserveNumber();

	Task<List<DocumentHistoryItemApiDTO>> GetHistory(Guid id, bool checkAccess);

	Task<AttachmentFile> Download(DownloadDocumentApiDTO dto, CancellationToken ct);
}
