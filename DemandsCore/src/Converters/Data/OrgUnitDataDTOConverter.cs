/*
 * Maps an org unit to its data DTO, filling BossName with the boss employee's last name and
 * initials, or with null when the unit has no boss.
 */
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Extensions;

namespace Demands.Core.Converters.Data
{
    public class OrgUnitDataDTOConverter : AutomapperDataDTOConverter<OrgUnit, OrgUnitDataDTO>
    {
        /// <summary>
        /// This override creates only the entity-to-DTO map and does not call the base Configure.
        /// </summary>
        public override void Configure(MapperConfigurationExpression config)
        {
            config
                .CreateMap<OrgUnit, OrgUnitDataDTO>()
                .ForMember(x => x.BossName, x => x.MapFrom(GetBossName));
        }

        /// <summary>
        /// The unused second parameter fits AutoMapper's MapFrom resolver signature.
        /// BossAppointment is read only when HasBoss is true.
        /// </summary>
        public string GetBossName(OrgUnit entity, OrgUnitDataDTO a)
        {
            return entity.HasBoss
                ? entity.BossAppointment.Employee.GetLastNameWithInitials()
                : null;
        }
    }
}
