/*
 * Contract that turns comment text into another string with the document as context.
 */
using Demands.Core.Model.Documents;

namespace Demands.Services;

public interface IDocumentCommentFormatter
{
    string Process(string text, Document document);
}
