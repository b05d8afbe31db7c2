/*
 * Builds the data for a registry details screen. It loads the registry and its counter through
 * RegistryService, lists the available number component types, and bundles drafts of the edit
 * commands and number queries that the screen can send next. Component types from the provider are
 * split in two: the non-variable ones form the basic list together with one Variable entry, and
 * the variable ones are listed on their own. Every draft is stamped with the requesting ProfileId.
 */
using Demands.Application.Requests;
using Demands.Application.View.CommandHandlers.Registries;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Registries;
using Demands.Application.View.DTO.Registries;
using Demands.Services.Registries;
using Demands.Services.Registries.ComponentTypes;

namespace Demands.Application.View.QueryHandlers.Registries {
  public class GetRegistryDetailsQueryViewHandler : QueryHandler<GetRegistryDetailsQueryViewDTO> {
    private RegistryService registryService;
    private RegistryNumberComponentTypeProvider registryComponentTypeProvider;
    private GetRegistryNumberExampleQueryViewHandler getNumberExampleQueryViewHandler;
    private EditRegistryNumberComponentsCommandViewHandler editNumberComponentsCommandViewHandler;
    private EditRegistryCommandViewHandler editNumberRegistryCommandViewHandler;
    private ValidateNumberComponentsQueryViewHandler validateNumberComponentsQueryViewHandler;

    /// <summary>
    /// The injected view handlers are used here only for their GetDraft methods. None of their
    /// Execute paths runs from this handler.
    /// </summary>
    public GetRegistryDetailsQueryViewHandler(RegistryService registryService, RegistryNumberComponentTypeProvider registryComponentTypeProvider, GetRegistryNumberExampleQueryViewHandler getNumberExampleQueryViewHandler, EditRegistryNumberComponentsCommandViewHandler editNumberComponentsCommandViewHandler, EditRegistryCommandViewHandler editNumberRegistryCommandViewHandler, ValidateNumberComponentsQueryViewHandler validateNumberComponentsQueryViewHandler) {
      this.registryService = registryService;
      this.registryComponentTypeProvider = registryComponentTypeProvider;
      this.getNumberExampleQueryViewHandler = getNumberExampleQueryViewHandler;
      this.editNumberComponentsCommandViewHandler = editNumberComponentsCommandViewHandler;
      this.editNumberRegistryCommandViewHandler = editNumberRegistryCommandViewHandler;
      this.validateNumberComponentsQueryViewHandler = validateNumberComponentsQueryViewHandler;
    }

    protected override object Execute(GetRegistryDetailsQueryViewDTO request) {
      var registry = registryService.Get(request.RegistryId);
      // The counter is read once and shared by the registry view DTO and the edit-registry draft,
      // so both reflect the same counter state.
      var registryCounter = registryService.GetCounter(registry);
      var registryViewDTO = registry.ToViewDTO(registryCounter);
      var registryNumberComponentTypes = registryComponentTypeProvider.GetAll();

      // The retroactive registration strategy list is fixed to the two view values below and is
      // not read from the registry. BasicNumberComponentTypes appends the Variable view entry
      // after the mapped non-variable types, and Union drops any duplicate under the DTO's
      // equality. The concrete variable types go to VariableNumberComponentTypes instead.
      return new RegistryDetailsViewDTO {
        Registry = registryViewDTO,
        RetroactiveRegistrationStrategyTypes = new List<RetroactiveRegistrationStrategyTypeViewDTO> {
          RetroactiveRegistrationStrategyTypeViewDTO.ReserveAdditionalNumbers,
          RetroactiveRegistrationStrategyTypeViewDTO.AddFractionNumber,
        },
        BasicNumberComponentTypes = registryNumberComponentTypes.Where(x => x is not VariableComponentType)
          .Select(ToComponentType)
          .Union(RegistryNumberComponentTypeViewDTO.Variable).ToList(),
        VariableNumberComponentTypes = registryNumberComponentTypes.Where(x => x is VariableComponentType)
          .Select(ToComponentType).ToList(),
        EditRegistryCommand = editNumberRegistryCommandViewHandler.GetDraft(registry, registryCounter, request.ProfileId),
        EditRegistryNumberComponentsCommand = editNumberComponentsCommandViewHandler.GetDraft(registry, request.ProfileId),
        GetRegistryNumberExampleQuery = getNumberExampleQueryViewHandler.GetDraft(request.ProfileId),
        ValidateRegistryNumberComponentsQuery = validateNumberComponentsQueryViewHandler.GetDraft(request.ProfileId),
      };
    }

    /// <summary>
    /// Copies the display fields of one component type into its view DTO. IsUnique is carried over
    /// unchanged.
    /// </summary>
    private RegistryNumberComponentTypeViewDTO ToComponentType(IRegistryNumberComponentType renderer) {
      return new RegistryNumberComponentTypeViewDTO {
        Name = renderer.Name,
        DisplayName = renderer.DisplayName,
        Description = renderer.Description,
        ConditionDescription = renderer.ConditionDescription,
        IsUnique = renderer.IsUnique,
      };
    }
  }
}
