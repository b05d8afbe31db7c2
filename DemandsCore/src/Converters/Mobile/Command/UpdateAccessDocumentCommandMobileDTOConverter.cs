/*
 * Maps the update-access command to and from its mobile DTO. On the way out, the accessor list is
 * copied into EditableAccessors, and the added and removed permissions are reduced to the
 * employees who receive them. On the way in, only the accessor list is restored, and both
 * permission lists keep their defaults.
 */
using AutoMapper;
using Demands.Application.Mobile;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.Mobile.DTO.Command.Document;
using Demands.Mobile.DTO.Employee;

namespace Demands.Core.Converters.Mobile.Command;

public class UpdateAccessDocumentCommandMobileDTOConverter
    : DocumentCommandMobileDTOConverter<UpdateAccessDocumentCommand, UpdateAccessDocumentCommandMobileDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<UpdateAccessDocumentCommand,
        UpdateAccessDocumentCommandMobileDTO> config)
    {
        base.ConfigureToDTO(config);

        config.ForMember(x => x.EditableAccessors, x => x.MapFrom((c, p) => c.Accessors));
        config.ForMember(x => x.AddedAccessors, x => x.MapFrom((c, _) => GetReceivers(c.AddedAccessPermissions)));
        config.ForMember(x => x.RemovedAccessors, x => x.MapFrom((c, _) => GetReceivers(c.RemovedAccessPermissions)));
    }

    protected override void ConfigureFromDTO(IMappingExpression<UpdateAccessDocumentCommandMobileDTO,
        UpdateAccessDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);

        config.ForMember(x => x.Accessors, x => x.MapFrom((c, _) => c.EditableAccessors));
        config.ForMember(x => x.AddedAccessPermissions, x => x.Ignore());
        config.ForMember(x => x.RemovedAccessPermissions, x => x.Ignore());
    }

    /// <summary>
    /// Keeps only permissions whose receiver is an employee, in input order. For three permissions
    /// where two go to employees, the result holds two DTOs. An empty input gives an empty list.
    /// </summary>
    private List<EmployeeDetailsMobileDTO> GetReceivers(IEnumerable<DocumentAccessPermission> permissions)
    {
        return permissions
            .Where(x => x.ReceiverType == DocumentAccessPermissionReceiverType.Employee)
            .Select(x => x.ReceiverEmployee)
            .Select(x => x.ToDetailsMobileDTO())
            .ToList();
    }
}
