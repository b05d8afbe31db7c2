using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.OrgGroups;
using Demands.Application.View.DTO.Push;
using Demands.Application.View.DTO.Search;
using Demands.Core;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Extensions;
using Demands.Core.Model;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Search;
using Demands.Services.Jobs.Push;
using Demands.Services.Search;

namespace Demands.Application.View.DTO
{
    public static partial class ViewDTOExtensions
    {
        /// <summary>The search token a web client token stands for.</summary>
        public static Token ToToken(this TokenViewDTO self) => FromDTO<Token, TokenViewDTO>(self);

        /// <summary>
        /// The token as a restriction of a result list (the tasks of a tab): the same token, to be
        /// joined with the tab's own tokens.
        /// </summary>
        public static Token ToResultToken(this TokenViewDTO self) => self.ToToken();

        /// <summary>
        /// The org structure token a web client token stands for; its definition is looked up by
        /// name among the known token definitions, else it is the one the token names (the org
        /// structure's own, such as Person.Name).
        /// </summary>
        public static OrgToken FromViewDTO(this OrgTokenViewDTO self)
        {
            var definitions = Service<TokenDefinitionProvider>.GetInstance();
            var definition = self.Name == null ? null : definitions.Get(self.Name) ?? new TokenDefinition(self.Name, self.Definition?.DisplayName);
            return new OrgToken(new Token(self.Name, self.Value).Id, definition, self.IsNegative, self.Text);
        }

        /// <summary>The org group component a web client component stands for.</summary>
        public static OrgGroupComponent FromViewDTO(this OrgGroupComponentViewDTO self)
            => FromDTO<OrgGroupComponent, OrgGroupComponentViewDTO>(self);

        /// <summary>A group of found tokens of one definition.</summary>
        public static TokenGroupViewDTO ToViewDTO(this TokenGroup self) => new()
        {
            GroupName = self.Definition?.DisplayName ?? self.Definition?.Name,
            Definition = self.Definition?.ToViewDTO(),
            Tokens = self.Tokens.Select(x => x.ToViewDTO()).ToList()
        };

        public static ExpiredDocumentsMessageViewDTO ToMessageViewDTO(this ExpiredDocumentsNotificationJob self)
            => ToDTO<ExpiredDocumentsNotificationJob, ExpiredDocumentsMessageViewDTO>(self);

        /// <summary>The attachment a web client attachment stands for (same as FromViewDTO).</summary>
        public static Attachment ToModel(this AttachmentViewDTO self) => self.FromViewDTO();

        /// <summary>A stored declension correction as the web client shows it.</summary>
        public static DeclensionCorrectionViewDTO ToViewDTO(this DeclensionCorrectionDataDTO self) => self.FromDataDTO().ToViewDTO();
    }
}
