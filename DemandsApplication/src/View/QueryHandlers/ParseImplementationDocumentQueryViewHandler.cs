/*
 * Abstract base for handlers that turn free text from a query into a list of implementors for a
 * document. ExecuteAsync asks the extractor to parse the text, hands the list to Amend so a
 * subclass can change it in place, and then maps each entry to its view DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.SoloAi;

namespace Demands.Application.View.QueryHandlers;

/// <summary>
/// Шаблон обработчика запроса отдающего поручения, которые необходимо выдать для исполнения документа
/// </summary>
/// <typeparam name="TDocumentRequestDTO">Тип запроса</typeparam>
/// <typeparam name="TDocument">Тип документа</typeparam>
public abstract class ParseImplementationDocumentQueryViewHandler<TDocumentRequestDTO, TDocument> :
    DocumentQueryViewHandler<TDocumentRequestDTO,
        TDocument>
    where TDocumentRequestDTO : ParseImplementationDocumentQueryViewDTO, new()
    where TDocument : Document
{
    #region Fields

    private readonly IImplementationExtractor _implementationExtractor;

    #endregion

    protected override async Task<object> ExecuteAsync(TDocumentRequestDTO query, TDocument document,
        CancellationToken ct)
    {
        var implementors = await _implementationExtractor.Extract(query.Text, ct);
        // Amend runs before mapping, so entries it adds, removes or edits show up in the result.
        Amend(implementors);
        return implementors.Select(x => x.ToViewDTO()).ToList();
    }

    /// <summary>
    /// Does nothing by default, so the extractor's output is returned as is.
    /// </summary>
    protected virtual void Amend(List<DocumentImplementor> implementors)
    {
    }


    #region Constructor

    protected ParseImplementationDocumentQueryViewHandler(IDocumentService documentService, IUserService userService,
        IImplementationExtractor implementationExtractor) : base(documentService, userService)
    {
        _implementationExtractor = implementationExtractor;
    }


    #endregion
}
