/*
 * Builds the tablet's user description: the user's main profile and every section tab, each
 * converted to its tablet DTO. The tabs come from the shared list in SectionTabletService, in its
 * order.
 */
using System.Linq;
using Demands.Services.Search;
using Demands.Tablet.DTO;

namespace Demands.Application.Tablet
{
    public class UserTabletService : TabletService
    {
        private readonly SectionTabletService _sectionService;

        public UserTabletService(SectionTabletService sectionService)
        {
            this._sectionService = sectionService;
        }

        public UserTabletDTO Get()
        {
            return new UserTabletDTO
            {
                Profile = User.AggregatedProfile.MainProfile.ToTabletDTO(),
                Tabs = this._sectionService.Get().Select(x => x.ToTabletDTO()).ToList(),
            };
        }
    }
}
