/*
 * Maps contractor contacts to and from the mobile DTO; in the DTO-to-domain direction, member
 * mapping is replaced by building a contact from the DTO's type and value.
 */
using AutoMapper;
using Demands.Core.Model.Contractors;
using Demands.Mobile.DTO.Documents.Contractors;

namespace Demands.Core.Converters.Mobile.Contractors
{
    public class ContractorContactMobileDTOConverter : AutomapperMobileDTOConverter<ContractorContact, ContractorContactMobileDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<ContractorContactMobileDTO, ContractorContact> config)
        {
            base.ConfigureFromDTO(config);

            config.ConvertUsing(Convert);
        }

        /// <summary>
        /// The destination object passed in is ignored, so mapping onto an existing contact still
        /// yields a new instance.
        /// </summary>
        private ContractorContact Convert(ContractorContactMobileDTO self, ContractorContact contact)
        {
            return new ContractorContact(self.Type, self.Value);
        }
    }
}
