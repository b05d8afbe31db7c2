/*
 * Orders document types by Name using current-culture rules; a null type or name sorts before any
 * non-null name.
 */
using System;
using System.Collections.Generic;
using Demands.Core.Model.DocumentTypes;

namespace Demands.Services
{
    internal class DefaultDocumentTypeComparer : IComparer<DocumentType>
    {
        public int Compare(DocumentType x, DocumentType y)
        {
            return string.Compare(x?.Name, y?.Name, StringComparison.CurrentCulture);
        }
    }
}
