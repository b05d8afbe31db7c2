/*
 * Turns the number components sent in the request into a sample registry number. The sample is
 * returned both as one joined string and as one example value per component type.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Registries;
using Demands.Application.View.DTO.Registries;
using Demands.Core.Model.Registries;
using Demands.Services.Registries;

namespace Demands.Application.View.QueryHandlers.Registries {
  public class GetRegistryNumberExampleQueryViewHandler : QueryHandler<GetRegistryNumberExampleQueryViewDTO> {
    private RegistryService registryService;

    public GetRegistryNumberExampleQueryViewHandler(RegistryService registryService) {
      this.registryService = registryService;
    }

    protected override object Execute(GetRegistryNumberExampleQueryViewDTO request) {
      // Components keep their request order, and the pairing loop below depends on that order.
      var registryComponents = request.NumberComponents.Select(x => x.FromViewDTO()).ToList();


      var numberExamples = registryService.GetNumberExample(registryComponents);

      var numberComponentsExamples = new List<RegistryNumberComponentExampleViewDTO>();
      // Pairs by position: the i-th example value is labelled with the TypeName of the i-th
      // component.
      for (int i = 0; i < numberExamples.Count; i++) {
        var sample = new RegistryNumberComponentExampleViewDTO { TypeName = registryComponents[i].TypeName, Value =  numberExamples[i]};
        numberComponentsExamples.Add(sample);
      }


      // Text joins the parts with no separator. For example, the values "AB", "-" and "0001" give
      // "AB-0001".
      return new RegistryNumberExampleViewDTO {
        Text = string.Join("", numberExamples),
        NumberComponentsExamples = numberComponentsExamples
      };
    }

    /// <summary>
    /// Only ProfileId is set; NumberComponents is left unset in the draft.
    /// </summary>
    public GetRegistryNumberExampleQueryViewDTO GetDraft(Guid profileId) {
      return new GetRegistryNumberExampleQueryViewDTO {
        ProfileId = profileId,
      };
    }
  }
}
