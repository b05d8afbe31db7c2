using AutoMapper;
using Demands.Application.View.DTO.Push;
using Demands.Services.Jobs.Push;

namespace Demands.Core.Converters.View.Push
{
    /// <summary>
    /// Turns a notification job into the push message sent to its receiver; each kind gives the
    /// link the message opens (<see cref="GetUrl"/>, null for none). Pushes go one way only.
    /// </summary>
    public abstract class PushMessageViewDTOConverter<TJob, TMessageViewDTO> : AutomapperViewDTOConverter<TJob, TMessageViewDTO>
        where TJob : NotificationJob
        where TMessageViewDTO : PushMessageViewDTO
    {
        protected static DemandsConfiguration DemandsConfig => Service<DemandsConfiguration>.GetInstance();

        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<TJob, TMessageViewDTO> config)
        {
            base.ConfigureToDTO(config);
            config.ForMember(x => x.Url, x => x.MapFrom((job, dto) => GetUrl(job, dto)));
            // The receiver is the person using the profile (the hub groups connections by him).
            config.ForMember(x => x.ReceiverId, x => x.MapFrom((job, _) => job.ReceiverProfile.RealEmployee.Id));
            // The notification center knows him by the login he subscribes with: his domain login, else his e-mail.
            config.ForMember(x => x.ReceiverLogin, x => x.MapFrom((job, _) => job.ReceiverProfile.RealEmployee.DomainLogin.IsNullOrEmpty()
                ? job.ReceiverProfile.RealEmployee.Email
                : job.ReceiverProfile.RealEmployee.DomainLogin));
            config.ForMember(x => x.NotificationIsUrgent, x => x.MapFrom((job, _) => job.IsCritical));
        }

        protected abstract string GetUrl(TJob job, TMessageViewDTO dto);
    }
}
