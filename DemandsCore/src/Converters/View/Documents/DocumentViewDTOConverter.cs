/*
 * Turns a domain Document into a DocumentViewDTO for display and registers that conversion with
 * AutoMapper. Configure hands the whole mapping to ToDTO, which reads formatter and field services
 * through static properties, builds a sorted copy of the acquaintance distribution, and fills
 * every DTO field from the document and its related entities.
 */
using System.Linq;
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.LanguageUtils;
using DocumentExtensions = Demands.Core.Model.Extensions.DocumentExtensions;

namespace Demands.Core.Converters.View.Documents;

public class DocumentViewDTOConverter : AutomapperViewDTOConverter<Demands.Core.Model.Documents.Document, DocumentViewDTO>
{
    public override void Configure(MapperConfigurationExpression config)
    {
        // ConvertUsing replaces AutoMapper's member-by-member mapping, so any DTO property not set
        // in ToDTO stays at its default; the destination argument passed in is ignored.
        config.CreateMap<Core.Model.Documents.Document, DocumentViewDTO>().ConvertUsing(ToDTO);
    }

    #region utility
    /// <summary>
    /// These expression-bodied properties call Service&lt;T&gt;.GetInstance on every read rather
    /// than storing the result in a field.
    /// </summary>
    private static IDocumentTextFormatter TextFormatter => Service<IDocumentTextFormatter>.GetInstance();
    private static IOrgTextFormatter _orgText => Service<IOrgTextFormatter>.GetInstance();
    private static IDocumentFieldService DocumentFieldService => Service<IDocumentFieldService>.GetInstance();
	#endregion

	#region ToDTO
	/// <summary>
	/// Returns null for a null document; otherwise every navigation used below
	/// (AcquaintanceDistribution, AuthorProfile.Appointment, Type, Request) is dereferenced without
	/// checks.
	/// </summary>
	private static DocumentViewDTO ToDTO(Core.Model.Documents.Document self, DocumentViewDTO a)
	{
		if (self == null)
			return null;
		// Appointments are sorted by org unit number, then by employee full name, so the
		// acquaintance list keeps a stable order on screen.
		var appointments = self.AcquaintanceDistribution.Appointments.OrderBy(x => x.OrgUnit.Number)
			.ThenBy(x => x.Employee.GetFullName())
			.ToList();
		// Org units sort by Number alone; LINQ's OrderBy is stable, so units with equal numbers
		// keep their source order.
		var orgUnits = self.AcquaintanceDistribution.OrgUnits.OrderBy(x => x.Number)
			.ToList();
		// A new distribution holds the sorted copies, leaving the document's own collections in
		// their original order.
		var acquaintanceDistribution = new AcquaintanceDistribution
		{
			OrgUnits = orgUnits, Appointments = appointments
		};

		// Title and Text pass through the same link formatter with the document's references and
		// its own Id. Number and State become strings via ToString, and custom fields are
		// converted using the document type's Id.
		return new DocumentViewDTO
               {
                   Id = self.Id,
                   Number = self.Number.ToString(),
                   Title = TextFormatter.FormatLinkedDocuments(self.Title, self.GetReferences(), self.Id),
                   Text = TextFormatter.FormatLinkedDocuments(self.Text, self.GetReferences(), self.Id),
                   SecurityClassification = EnumValueViewDTO.Get(self.SecurityClassification),
                   SecurityClassificationNumber = self.SecurityClassificationNumber,
                   Request = self.Request.ToViewDTO(),
                   State = self.State.ToString(),
                   Deadline = self.Deadline,
                   CreateDate = self.CreateDate,
                   Author = self.AuthorProfile.Appointment.ToViewDTO(),
                   DocumentType = self.Type.ToViewDTO(),
                   Attachments = self.Attachments.Select(x => x.ToViewDTO()).ToList(),
                   ReceiversOrgUnits = _orgText.GetOrgUnitNameGroups(self.GetReceivers()),
                   CustomFields = DocumentFieldService.ConvertToViewDTO(self.Type.Id, self.CustomFields),
                   AcquaintanceDistribution = acquaintanceDistribution.ToViewDTO()
               };
	}

	#endregion
}
