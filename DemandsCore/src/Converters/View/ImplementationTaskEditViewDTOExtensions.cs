using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.View;

/// <summary>
/// The implementors of a document template as the web client edits them: one entry per task, with
/// the deadline, controllers and verifiers the task's implementors share, and the implementors.
/// </summary>
public static class ImplementationTaskEditViewDTOExtensions
{
    /// <summary>
    /// Implementors grouped by their task in the order the tasks first appear; the shared values are
    /// taken from the task's first implementor.
    /// </summary>
    public static List<ImplementationTaskEditViewDTO> ToImplementationTaskEditViewDTOs(this IEnumerable<DocumentImplementor> self)
    {
        if (self == null)
            return new List<ImplementationTaskEditViewDTO>();

        return self
            .Where(x => x.Task != null)
            .GroupBy(x => x.Task)
            .Select(group =>
            {
                var first = group.First();
                var dto = ToDTO<ImplementationTask, ImplementationTaskEditViewDTO>(group.Key);
                dto.Deadline = first.Deadline;
                dto.Verifier = ToDTO<Appointment, AppointmentViewDTO>(first.Verifier);
                dto.VerifierResponsible = ToDTO<Appointment, AppointmentViewDTO>(first.VerifierResponsible);
                dto.Controllers = (first.Controllers ?? new List<Appointment>()).Select(ToDTO<Appointment, AppointmentViewDTO>).ToList();
                dto.Implementors = group.Select(ToDTO<DocumentImplementor, DocumentImplementorViewDTO>).ToList();
                return dto;
            })
            .ToList();
    }

    /// <summary>
    /// The implementors of every task, each given the task and the values the task's entry holds
    /// for all of its implementors.
    /// </summary>
    public static List<DocumentImplementor> ToDocumentImplementors(this IEnumerable<ImplementationTaskEditViewDTO> self)
    {
        if (self == null)
            return new List<DocumentImplementor>();

        var result = new List<DocumentImplementor>();
        foreach (var taskDTO in self)
        {
            var task = FromDTO<ImplementationTask, ImplementationTaskEditViewDTO>(taskDTO);
            var controllers = (taskDTO.Controllers ?? new List<AppointmentViewDTO>())
                .Select(ToAppointment)
                .Where(x => x != null)
                .ToList();

            foreach (var implementorDTO in taskDTO.Implementors ?? new List<DocumentImplementorViewDTO>())
            {
                var implementor = FromDTO<DocumentImplementor, DocumentImplementorViewDTO>(implementorDTO);
                implementor.Task = task;
                implementor.Deadline = taskDTO.Deadline;
                implementor.Controllers = controllers.ToList();
                implementor.Verifier = ToAppointment(taskDTO.Verifier);
                implementor.VerifierResponsible = ToAppointment(taskDTO.VerifierResponsible);
                result.Add(implementor);
            }
        }

        return result;
    }

    private static Appointment ToAppointment(AppointmentViewDTO dto) => dto == null ? null : Organization.GetAppointment(dto.Id);

    private static TViewDTO ToDTO<TEntity, TViewDTO>(TEntity entity) where TEntity : class where TViewDTO : class =>
        entity == null ? null : (TViewDTO)GetConverter<TEntity, TViewDTO>().ConvertToDTO(entity);

    private static TEntity FromDTO<TEntity, TViewDTO>(TViewDTO dto) =>
        (TEntity)GetConverter<TEntity, TViewDTO>().ConvertFromDTO(dto, null);

    private static IDTOConverter GetConverter<TEntity, TViewDTO>() =>
        Service<DTOConverter>.GetInstance().Get(DTOConverterMark.View, typeof(TEntity), typeof(TViewDTO)).Single();
}
