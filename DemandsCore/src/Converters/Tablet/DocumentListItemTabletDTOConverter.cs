/*
 * Turns search-result list items into tablet list DTOs. Only the outgoing map is registered, and a
 * hand-written function replaces member-by-member mapping. Each approval time is the date of the
 * first search-token entry under its key. It stays null when the key is missing or its entry list
 * is empty.
 */
using System;
using System.Linq;
using Demands.Core.Model.Documents;
using Demands.Tablet.DTO.Search;
using Demands.Storage;
using AutoMapper;

namespace Demands.Core.Converters.Tablet
{
    public class DocumentListItemTabletDTOConverter : AutomapperTabletDTOConverter<DocumentListItem, DocumentListItemTabletDTO>
    {
        protected override bool OnlyConvertToDTO { get; } = true;

        protected override void ConfigureToDTO(IMappingExpression<DocumentListItem, DocumentListItemTabletDTO> config)
        {
            base.ConfigureToDTO(config);

            config
                .ConvertUsing(ToDTO);
        }

        private DocumentListItemTabletDTO ToDTO(DocumentListItem self, DocumentListItemTabletDTO a)
        {
            DateTime? lastApprovementDeliveryTime = null;
            if (self.SearchTokenEntries.TryGetValue("LastApprovementDeliveryTime", out var entries))
            {
                var entry = entries.FirstOrDefault();
                if (entry != null)
                {
                    lastApprovementDeliveryTime = entry.DateTimeValue;
                }
            }

            DateTime? lastApprovementTime = null;
            if (self.SearchTokenEntries.TryGetValue("LastApprovementTime", out var entries1))
            {
                var entry = entries1.FirstOrDefault();
                if (entry != null)
                {
                    lastApprovementTime = entry.DateTimeValue;
                }
            }

            // A blank or whitespace title falls back to the document type's name. The subtitle
            // always joins number and subtitle, so number 17 with subtitle "Supplies" gives "17,
            // Supplies", and a null subtitle leaves "17, ".
            return new DocumentListItemTabletDTO
            {
                Id = self.Id,
                Title = self.Title.IsNullOrWhiteSpace() ? self.Type.Name : self.Title,
                Subtitle = $"{self.Number}, {self.Subtitle}",
                CreateTime = self.CreateDate,
                SortOrder = self.SortOrder,
                LastApprovementDeliveryTime = lastApprovementDeliveryTime,
                LastApprovementTime = lastApprovementTime,
            };
        }
    }
}
