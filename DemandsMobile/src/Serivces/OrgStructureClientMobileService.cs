/*
 * Exposes the org area of the mobile API. Its single call sends a GET to org/GetOrganizationStamp
 * and deserializes the organization stamp from the response.
 */
using Demands.Mobile.DTO;
using System.Threading.Tasks;

namespace Demands.Mobile.Serivces;

public class OrgStructureClientMobileService : ClientMobileService
{
    protected override string Area => "org";

    public OrgStructureClientMobileService(DemandsClientMobileService context) : base(context)
    {
    }

    public async Task<OrganizationStampMobileDTO> GetOrganizationStamp()
    {
        return await Context.SafeGetJsonAsync<OrganizationStampMobileDTO>(
            $"{Area}/{nameof(GetOrganizationStamp)}"
        );
    }


}
