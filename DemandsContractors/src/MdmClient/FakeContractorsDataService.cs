/*
 * Provides a contractor catalog stored in a JSON file instead of MDM, together with the DTO shape
 * used for its records.
 */
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Contractors;
using Demands.Infrastructure.Mdm;
using Solo.Mdm.Shared.Services;

namespace Demands.Contractors.MdmClient {
    /// <summary>
    /// Stored form of a contractor. The constructor sets the Id and starts each list empty, so a
    /// new record never has null collections.
    /// </summary>
    public class FakeContractorDataDTO : EntityDataDTO {
        public Guid? ModelId { get; set; }
        public string ShortName { get; set; }
        public string Name { get; set; }
        public string TaxpayerIdentificationNumber { get; set; }
        public string TaxRegistrationReasonCode { get; set; }
        public string PrimaryStateRegistrationNumber { get; set; }
        public ContractorAddress Address { get; set; }
        public List<ContractorContact> Contacts { get; set; }
        public List<ContractorRepresentative> Representatives { get; set; }
        public List<ContractorBankAccount> BankAccounts { get; set; }

        public FakeContractorDataDTO(Guid id) {
            Id = id;
            Contacts = [];
            Representatives = [];
            BankAccounts = [];
        }
    }

    /// <summary>
    /// File-backed catalog whose path comes from configuration. Search matches the normalized name,
    /// the normalized short name or the address text, and results are sorted by Name.
    /// </summary>
    public class FileContractorsDataService : FileCatalogService<Contractor, FakeContractorDataDTO> {
        private readonly ContractorConfiguration _config;

        public FileContractorsDataService(DTOConverter dtoConverter, ContractorConfiguration config) : base(dtoConverter) {
            _config = config;
        }

        protected override string FilePath => _config.FakeContractorsJSONFilePath;

        protected override IEnumerable<string> GetSearchFields(Contractor value) {
            yield return CompanyNameNormalizer.NormalizeName(value.Name);
            yield return CompanyNameNormalizer.NormalizeName(value.ShortName);
            // A missing address yields a null search field.
            yield return value.Address?.ToString();
        }

        protected override string SearchOrderBy(Contractor value) => value.Name;
    }
}
