/*
 * Builds the title and subtitle tokens that show a document in result lists, both read from the
 * Document inside DocumentDetails. If the document has no usable title, its type name is used
 * instead. If it has no subtitle, one is built from the sender's org unit name in the genitive
 * followed by the combined receiver org unit names. Both values are cut to 299 characters.
 */
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils;
using Demands.Services.Search;
using Cyriren.SearchEngine;
using System.Collections.Generic;

namespace Demands.Infrastructure.Search.Documents.Components
{
    public class DocumentListItemComponentDefinition : DocumentComponentDefinition
    {
        /// <summary>
        /// Formatter for org unit names, used only when a default subtitle is built.
        /// </summary>
        private readonly IOrgTextFormatter _orgText;

        public override void Build(IComponentDefinitionBuilder<DocumentDetails, Document> builder)
        {
            builder
                .Get(x => x.Document)
                .Tokens(BuildTokenDefinitions)
                .Build(this);
        }

        private IEnumerable<ITokenDefinitionBuilder<Document>> BuildTokenDefinitions(ITokenDefinitionsBuilder<Document> builder)
        {
            yield return builder.Token(TokenDefinitions.ListItemTitle).Value(GetTitle);
            yield return builder.Token(TokenDefinitions.ListItemSubtitle).Value(GetSubtitle);
        }

        private string GetTitle(Document document)
        {
            var title = document.GetListItemTitle();

            // A null, empty or whitespace title falls back to the document type name, so the list
            // item always gets text when the type has a name.
            title = title.IsNullOrWhiteSpace() ? document.Type.Name : title;

            return title.Truncate(299);
        }

        private string GetSubtitle(Document document)
        {
            // Only a null subtitle leads to the default. An empty or whitespace subtitle from
            // GetListItemSubtitle is kept as it is.
            return (document.GetListItemSubtitle() ?? GenerateDefaultSubtitle(document)).Truncate(299);
        }

        private string GenerateDefaultSubtitle(Document self)
        {
            // For an internal document the sender is the author's operation org unit. For any
            // other document it is the author's appointment org unit.
            var senderOrgUnit = self.IsInternal() ? self.AuthorProfile.Appointment.OperationOrgUnit : self.AuthorProfile.Appointment.OrgUnit;
            var receiverOrgUnits = self.GetReceiverOrgUnits();
            var senderOrgUnitName = _orgText.GetGenetiveOrgUnitName(senderOrgUnit);
            var receiverOrgUnitNames = _orgText.GetCombinedOrgUnitNames(receiverOrgUnits);

            // Joined with one space. For a sender name "A" and receiver names "B, C" the result is
            // "A B, C".
            return $"{senderOrgUnitName} {receiverOrgUnitNames}";
        }

        public DocumentListItemComponentDefinition(TokenDefinitionProvider tokenDefinitions, IOrgTextFormatter orgText) : base(tokenDefinitions)
        {
            _orgText = orgText;
        }
    }
}
