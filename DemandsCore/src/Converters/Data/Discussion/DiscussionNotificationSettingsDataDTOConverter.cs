/*
 * Maps document notification settings from their DTO and resolves Employee by EmployeeId through
 * IEmployeeService. The to-DTO direction keeps the base configuration unchanged.
 */
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Services;

namespace Demands.Core.Converters.Data.Discussion;

public class DiscussionNotificationSettingsDataDTOConverter : AutomapperDataDTOConverter<DocumentNotificationSettings, DocumentNotificationSettingsDataDTO>
{
    /// <summary>
    /// Fetched from the service locator on every access, so each mapping resolves the service
    /// again.
    /// </summary>
    private IEmployeeService _employeeService => Core.Service<IEmployeeService>.GetInstance();

    protected override void ConfigureFromDTO(IMappingExpression<DocumentNotificationSettingsDataDTO, DocumentNotificationSettings> config)
    {
        base.ConfigureFromDTO(config);
        
        config.ForMember(x => x.Employee, x => x.MapFrom(dto => _employeeService.GetEmployee(dto.EmployeeId)));
    }
}
