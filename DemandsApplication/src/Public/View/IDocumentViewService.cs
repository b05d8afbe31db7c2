/*
 * Declares the web view contract for documents: a blank edit command for a profile and document
 * type, and looking up a document id by its number. It also covers an OnGet action on a document
 * id, and a blank of a caller-chosen query type for a document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Profile = Demands.Core.Model.Profiles.Profile;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.User;
using Demands.Common;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Public;
using Demands.Services.Search;
using Demands.Services.Types;

namespace Demands.Application.Public.View;

public interface IDocumentViewService
{
	Task<EditDocumentCommandViewDTO> Blank(Guid profileId, Guid documentTypeId);

	Task<Guid> GetDocumentId(string number);

	Task OnGet(Guid id);

	Task<TQuery> GetQueryBlank<TQuery>(Guid documentId) where TQuery : class;
}
