/*
 * Two abstract bases plug mobile document queries into DocumentQueryHandler. The one-parameter
 * form fixes the document type to Document, and the two-parameter form allows a narrower Document
 * subtype and adds the mobile handler interfaces. Neither adds behaviour, and both constructors
 * only pass the services to their base.
 */
using Demands.Application.Requests;
using Demands.Common;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Mobile.DTO.Queries;
using Demands.Core.Model;
using Demands.Mobile.DTO.Documents;
using Demands.Services;

namespace Demands.Application.Mobile.QueryHandlers
{
	public abstract class DocumentQueryMobileHandler<TDocumentQueryMobileDto>
		: DocumentQueryMobileHandler<TDocumentQueryMobileDto, Document>
		where TDocumentQueryMobileDto : DocumentQueryMobileDTO, new()
	{
		protected DocumentQueryMobileHandler(IDocumentService documentService, IUserService userService)
			: base(documentService, userService)
		{
		}
	}

	public abstract class DocumentQueryMobileHandler<TDocumentQueryMobileDto, TDocument>
		: DocumentQueryHandler<TDocumentQueryMobileDto, TDocument>, IDocumentQueryMobileHandler, IDocumentRequestMobileHandler
		where TDocumentQueryMobileDto : DocumentQueryMobileDTO, new()
		where TDocument : Document
	{
		protected DocumentQueryMobileHandler(IDocumentService documentService, IUserService userService)
			: base(documentService, userService)
		{
		}
	}
}
