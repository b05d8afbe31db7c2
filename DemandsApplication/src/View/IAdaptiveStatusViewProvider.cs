/*
 * Builds the adaptive status view DTOs for one document list item, as seen by the given profile.
 */
using System.Collections.Generic;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Application.View
{
    public interface IAdaptiveStatusViewProvider
    {
        List<AdaptiveStatusViewDTO> Get(DocumentListItem item, Profile profile);
    }
}
