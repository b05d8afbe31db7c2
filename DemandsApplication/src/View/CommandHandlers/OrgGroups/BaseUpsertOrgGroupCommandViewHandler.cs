/*
 * Supplies the shared validation for command handlers that create or update an org group, leaving
 * execution to the derived handlers that pick the concrete command DTO type.
 */
using System.Linq;
using Demands;
using Demands.Application.Requests;
using Demands.Application.View.CommandHandlers.OrgGroups;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.OrgGroups;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Services;
using Demands.Services.Events.Domain;
using Demands.Services.Exceptions;

namespace Demands.Application.View.CommandHandlers.OrgGroups
{
    public abstract class BaseUpsertOrgGroupCommandViewHandler<TCommandViewDTO> : CommandHandler<TCommandViewDTO>
        where TCommandViewDTO : CommandViewDTO, new()
    {
        /// <summary>
        /// The checks run in order and stop at the first failure with a ValidationException;
        /// derived handlers may override this to add or replace rules.
        /// </summary>
        protected virtual void Validate(OrgGroupViewDTO orgGroup)
        {
            if (orgGroup.Name.IsNullOrWhiteSpace())
            {
                throw new ValidationException("Введите название группы");
            }
            
            // Groups of type Relations may have no components; every other type needs at least
            // one, and every component present must carry tokens.
            if (orgGroup.Type != OrgGroupType.Relations && orgGroup.Components.IsEmpty())
            {
                throw new ValidationException("Добавьте хотя бы один компонент группы");
            }
            
            if (orgGroup.Components.Any(x => x.Tokens.IsEmpty()))
            {
                throw new ValidationException("Заполните все поля компонента группы");
            }
        }
    }
}
