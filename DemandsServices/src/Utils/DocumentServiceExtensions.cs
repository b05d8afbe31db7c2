/*
 * Adds a typed Get that fetches a document through IDocumentService and casts it to the requested
 * document subtype.
 */
using System;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Services.Utils
{
    public static class DocumentServiceExtensions
    {
        public static async Task<TDocument> Get<TDocument>(this IDocumentService self, Guid id)
            where TDocument : Document
        {
            return (TDocument) await self.Get(id);
        }
    }
}
