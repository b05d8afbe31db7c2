/*
 * Maps role-change push jobs with the base mapping unchanged; GetUrl returns null, so these
 * messages carry no link.
 */
using AutoMapper;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Push;
using Demands.Services.Jobs.Push;

namespace Demands.Core.Converters.View.Push
{
    public class RolesChangedMessageViewDTOConverter : PushMessageViewDTOConverter<RolesChangedNotificationJob, RolesChangedMessageViewDTO>
    {
        protected override string GetUrl(RolesChangedNotificationJob job, RolesChangedMessageViewDTO dto)
        {
            return null;
        }
    }
}
