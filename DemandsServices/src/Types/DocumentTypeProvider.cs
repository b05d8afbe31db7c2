/*
 * Keeps document types in a dictionary keyed by id. Initialize fills it and Update adds or
 * replaces single entries. A lookup of an unknown id returns a new placeholder type built on
 * UnknownDocument, which is not stored, so each such call builds a fresh one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Demands.Core;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;

namespace Demands.Services.Types;

public class DocumentTypeProvider : IDocumentTypeProvider
{
    public void Initialize(IEnumerable<DocumentType> documentTypes)
    {
        // ToDictionary throws on duplicate ids, and a repeat call replaces the whole map, dropping
        // earlier Update changes.
        _documentTypeById = documentTypes.ToDictionary(x => x.Id);
    }

    public DocumentType GetType(Guid typeId)
    {
        var type = _documentTypeById.GetValueOrDefault(typeId);

        // Обработка неизвестных типов документов
        if (type == null)
        {
            type = CreateUnknownDocumentType(typeId);
        }

        return type;
    }
    
    public IReadOnlyCollection<DocumentType> GetAllTypes()
    {
        // Values is a live view of the dictionary, so later Update calls show through it.
        return _documentTypeById.Values;
    }

    public void Update(DocumentType documentType)
    {
        _documentTypeById[documentType.Id] = documentType;
    }

    private static DocumentType CreateUnknownDocumentType(Guid typeId)
    {
        return new DocumentType
        {
            Id = typeId,
            ModelType = typeof(UnknownDocument),
            Name = "Неизвестный тип документа",
            ShortName = "Неизвестный документ",
            ViewScope = new List<Guid>(),
            GetDocumentTypeHint = _ => "неизвестный",
            CreateEmptyDocument = () => new UnknownDocument()
        };
    }

    private Dictionary<Guid, DocumentType> _documentTypeById = new();
}
