using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>
/// The responsibles of a task form (who implements it, until when, with which instructions). Each
/// responsible travels as a <see cref="ResponsibleValue"/>, the appointment and org unit by their
/// identifiers; a responsible of whom the organization no longer has the appointment nor the org unit
/// is left out on reading.
/// </summary>
public class TaskResponsibleListDocumentFieldConverter : BaseDocumentFieldConverter
{
    public TaskResponsibleListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(List<ResponsibleValue>);

    public override string ToDataDTO(object value) => value == null ? null : Json.Serialize(ToValues(value));

    public override object FromDataDTO(string value) => value == null ? null : FromValues(Json.Deserialize<List<ResponsibleValue>>(value));

    public override object ToViewDTO(object value) => value == null ? null : ToValues(value);

    public override object FromViewDTO(object value) => value == null ? null : FromValues(As<List<ResponsibleValue>>(value));

    public override object ToApiDTO(object value) => ToViewDTO(value);

    public override object FromApiDTO(object value) => FromViewDTO(value);

    private static List<ResponsibleValue> ToValues(object value) =>
        ((IEnumerable<SetResponsiblesDocumentCommand.Responsible>)value)
            .Select(x => new ResponsibleValue
            {
                DelegationId = x.DelegationId,
                AppointmentId = x.Appointment?.Id,
                OrgUnitId = x.OrgUnit?.Id,
                Deadline = x.Deadline,
                DelegationTitle = x.DelegationTitle,
                DelegationText = x.DelegationText,
                Comment = x.Comment,
                AllowImplement = x.AllowImplement,
                AllowDelegateOnBehalfOfGranter = x.AllowDelegateOnBehalfOfGranter
            })
            .ToList();

    private static List<SetResponsiblesDocumentCommand.Responsible> FromValues(IEnumerable<ResponsibleValue> values) =>
        values
            .Select(x => new SetResponsiblesDocumentCommand.Responsible
            {
                DelegationId = x.DelegationId ?? Guid.NewGuid(),
                Appointment = x.AppointmentId.ToAppointment(),
                OrgUnit = x.OrgUnitId.ToOrgUnit(),
                Deadline = x.Deadline,
                DelegationTitle = x.DelegationTitle,
                DelegationText = x.DelegationText,
                Comment = x.Comment,
                AllowImplement = x.AllowImplement,
                AllowDelegateOnBehalfOfGranter = x.AllowDelegateOnBehalfOfGranter
            })
            .Where(x => x.Appointment != null || x.OrgUnit != null)
            .ToList();

    /// <summary>One responsible as stored and as the clients exchange it.</summary>
    public class ResponsibleValue
    {
        /// <summary>Null for a new responsible; a new delegation id is then made.</summary>
        public Guid? DelegationId { get; set; }

        public Guid? AppointmentId { get; set; }

        public Guid? OrgUnitId { get; set; }

        public DateTime? Deadline { get; set; }

        public string DelegationTitle { get; set; }

        public string DelegationText { get; set; }

        public string Comment { get; set; }

        public bool AllowImplement { get; set; }

        public bool AllowDelegateOnBehalfOfGranter { get; set; }
    }
}
