using Demands.Core;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Newtonsoft.Json;

namespace Demands.Application.View.DTO.Queries.Facsimiles;

public partial class GetEmployeesFacsimileQueryViewDTO
{
    /// <summary>
    /// The signed-in user's profile the query is sent under (<see cref="QueryViewDTO.ProfileId"/>);
    /// null when the id is not one of his profiles. Not sent to the client.
    /// </summary>
    [JsonIgnore]
    public Profile Profile => Service<IUserService>.GetInstance().User?.AggregatedProfile.Profiles
        .SingleOrDefault(x => x.Id == ProfileId);
}
