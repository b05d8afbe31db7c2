using Demands.Application.Requests;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model.Documents;
using Demands.Services;

namespace Demands.Application.View
{
    /// <summary>A web client query on one document of any type.</summary>
    public abstract class DocumentQueryViewHandler<TQuery> : DocumentQueryViewHandler<TQuery, Document>
        where TQuery : DocumentQueryViewDTO, new()
    {
        protected DocumentQueryViewHandler(IDocumentService documentService, IUserService userService)
            : base(documentService, userService)
        {
        }

        protected DocumentQueryViewHandler()
        {
        }
    }

    /// <summary>
    /// A web client query on one document of the model type TDocument (and the types derived from
    /// it): the document request resolver offers it for those documents only.
    /// </summary>
    public abstract class DocumentQueryViewHandler<TQuery, TDocument> : DocumentQueryHandler<TQuery, TDocument>
        where TQuery : DocumentQueryViewDTO, new()
        where TDocument : Document
    {
        protected DocumentQueryViewHandler(IDocumentService documentService, IUserService userService)
            : base(documentService, userService)
        {
        }

        protected DocumentQueryViewHandler()
        {
        }
    }
}
