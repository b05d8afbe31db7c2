using Demands.Application.View.DTO.RolesConfiguration.Substitutions;
using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Exceptions;

namespace Demands.Application.View.CommandHandlers.Substitutions;

public partial class CreateSubstitutionsCommandViewHandler
{
	/// <summary>
	/// The substitution a form line stands for, with the stored appointment and substitute; every
	/// line of one request gets the same batch and creator.
	/// </summary>
	private static Substitution FromViewDTO(SubstitutionViewDTO dto, Guid batchId, Guid creatorPersonId)
	{
		var appointment = dto.Appointment == null ? null : Service<IAppointmentService>.GetInstance().Get(dto.Appointment.Id);
		var substitute = dto.Substitute == null ? null : Service<IEmployeeService>.GetInstance().GetEmployee(dto.Substitute.Id);
		if (appointment == null || substitute == null)
			throw new ValidationException("Не указаны замещаемая должность или замещающий");

		return new Substitution(dto.Id ?? Guid.NewGuid())
		{
			Appointment = appointment,
			Substitute = substitute,
			From = dto.From.Date,
			To = dto.To.Date,
			Reason = dto.Reason,
			OrderNumber = dto.OrderNumber,
			CanAccessSecurityClassificationDocuments = dto.CanAccessSecurityClassificationDocuments,
			BatchId = batchId,
			CreatorPersonId = creatorPersonId
		};
	}
}
