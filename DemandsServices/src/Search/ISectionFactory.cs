using Demands.Core.Data.DTO.Search;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Search;

/// <summary>Makes the sections a profile starts with, before its owner changes them.</summary>
public interface ISectionFactory
{
    List<SectionDataDTO> CreateDefault(AggregatedProfile profile);
}
