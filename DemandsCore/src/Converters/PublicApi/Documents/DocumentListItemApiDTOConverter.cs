/*
 * Flattens a DocumentListItem into its list DTO. Only this direction is mapped, because Configure
 * is overridden and registers no reverse map.
 */
using System;
using Demands.Core.Converters.PublicApi;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.DTO.Search;
using Demands.Application.Api;
using AutoMapper;

namespace Demands.Core.Converters.PublicApi.Documents
{
    public class DocumentListItemApiDTOConverter : AutomapperApiDTOConverter<DocumentListItem, DocumentListItemApiDTO>
    {
        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<DocumentListItem, DocumentListItemApiDTO>()
                .ConvertUsing(ToDTO);
        }
        
        private DocumentListItemApiDTO ToDTO(DocumentListItem self, DocumentListItemApiDTO a)
        {
            var dto = new DocumentListItemApiDTO
            {
                Id = self.Id,
                Number = self.Number,
                Date = self.CreateDate,
                DocumentType = self.Type.ToApiDTO()
            };
            
            // A blank or whitespace-only title falls back to the document type's name, so a Title
            // of "  " shows Type.Name instead.
            dto.Title = self.Title.IsNullOrWhiteSpace() ? self.Type.Name : self.Title;
            dto.Subtitle = self.Subtitle;
            // LocalState, when set, takes precedence over State, and the chosen value is sent in
            // its string form.
            dto.State = (self.LocalState ?? self.State).ToString();
            dto.UnreadDiscussionMessagesCount = self.UnreadDiscussionMessagesCount;
            dto.Author = self.Author.ToApiDTO();
            
            return dto;
        }

    }
}
