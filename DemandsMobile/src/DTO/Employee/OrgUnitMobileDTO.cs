/*
 * Describes an org unit by id and names; HiLevelOrgUnit nests the same type, so units chain until
 * it is null.
 */
using System;

namespace Demands.Mobile.DTO.Employee
{
    public class OrgUnitMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string ShortName { get; set; }

        public string BossName { get; set; }

        public OrgUnitMobileDTO HiLevelOrgUnit { get; set; }
    }
}
