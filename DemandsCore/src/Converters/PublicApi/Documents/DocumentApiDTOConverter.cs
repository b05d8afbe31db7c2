/*
 * Maps a Document to its public-API DTO through a custom AutoMapper conversion. Scalar fields are
 * copied, nested objects use their ToApiDTO extensions, receivers are grouped into org-unit names
 * by a formatter, and custom fields become a string-keyed dictionary via the document field
 * service.
 */
using System.Linq;
using System.Collections.Generic;
using AutoMapper;
using Demands.Core.Converters;
using Demands.Core.Model.Documents;
using Demands.Core.Model;
using Demands.Core.Model.Extensions;
using Demands.DTO.DocumentDetails;
using Demands.Application.Api;
using Demands.Services;
using Demands.Services.LanguageUtils;
using Solo;

namespace Demands.Core.Converters.PublicApi.Documents
{
    public class DocumentApiDTOConverter :
        AutomapperApiDTOConverter<Document, DocumentApiDTO>
    {
        /// <summary>
        /// Both services are expression-bodied properties, so Service&lt;T&gt;.GetInstance is
        /// called on every access.
        /// </summary>
        private static IOrgTextFormatter _orgText => Service<IOrgTextFormatter>.GetInstance();
        private static IDocumentFieldService DocumentFieldService => Service<IDocumentFieldService>.GetInstance();

        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<Document, DocumentApiDTO>()
                .ConvertUsing(ToDTO);
        }

        private DocumentApiDTO ToDTO(Document self, DocumentApiDTO a)
        {
            // Only the document itself is null-checked; AuthorProfile, Appointment, Type,
            // Attachments and Relations are dereferenced directly below.
            if (self == null) return null;

            // The custom-fields result is cast to Dictionary<string, object>, so the service must
            // return that concrete type or the cast throws.
            return new DocumentApiDTO()
            {
                Id = self.Id,
                Number = self.Number.ToString(),
                Title = self.Title,
                Text = self.Text,
                State = self.State,
                Deadline = self.Deadline,
                CreateDate = self.CreateDate,
                Author = self.AuthorProfile.Appointment.ToApiDTO(),
                DocumentType = self.Type.ToApiDTO(),
                Attachments  = self.Attachments.Select(x => x.ToApiDTO()).ToList(),
                Relations = self.Relations.Select(x => x.ToApiDTO()).ToList(),
                ReceiversOrgUnits = _orgText.GetOrgUnitNameGroups(self.GetReceivers()),
                SecurityClassification = self.SecurityClassification,
                SecurityClassificationNumber = self.SecurityClassificationNumber,
                CustomFields = (Dictionary<string, object>)DocumentFieldService.ConvertToApiDTO(self.Type.Id, self.CustomFields),
            };
        }
    }
}
