/*
 * Maps MDM company records to local contractor models and back, field by field. The first Convert
 * builds a Contractor keyed by the company Id, with its address, phone/email contacts,
 * representatives and bank accounts. The second Convert rebuilds a Company from a Contractor.
 * Phone and email travel as ContractorContact entries tagged "phone" or "email". The two helper
 * overloads create them, and the reverse direction finds them by the same strings, so both sides
 * must agree on those tags.
 */
using Demands.Core.Model.Contractors;
using Demands.Infrastructure.Mdm;
using Solo.Mdm.Shared.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Contractors.MdmClient
{
    internal class CompanyWithContractorConverter : ICatalogMdmConverter<Company, Contractor>
    {
        /// <summary>
        /// Copies data from MDM into the local model. Absent optional parts become defaults rather
        /// than nulls, so later code can read nested fields without null checks.
        /// </summary>
        public Contractor Convert(Company mdmModel)
        {
            // ShortName falls back to Name, so a company named "X" with no short name gets
            // ShortName "X". A null Address becomes an empty ContractorAddress. A contact with no
            // Gender gets the enum default. A bank account without a Bank still gets a
            // ContractorBank, with every field null.
            var mdmContractor = new Contractor(mdmModel.Id)
            {
                ModelId = mdmModel.Id,
                Name = mdmModel.Name,
                ShortName = mdmModel.ShortName ?? mdmModel.Name,
                TaxpayerIdentificationNumber = mdmModel.Inn,
                TaxRegistrationReasonCode = mdmModel.Kpp,
                PrimaryStateRegistrationNumber = mdmModel.Ogrn,
                Address = mdmModel.Address is not null ?
                    new ContractorAddress()
                    {
                        Country = mdmModel.Address.Country,
                        ZipCode = mdmModel.Address.ZipCode,
                        Region = mdmModel.Address.Region,
                        Locality = mdmModel.Address.Location,
                        House = mdmModel.Address.Building,
                        Street = mdmModel.Address.Street
                    } : new ContractorAddress(),
                Contacts = ConvertToContractorContacts(mdmModel).ToList(),
                Representatives = mdmModel.Contacts.Select(contact => new ContractorRepresentative()
                {
                    FirstName = contact.FirstName,
                    LastName = contact.LastName,
                    MiddleName = contact.MiddleName,
                    Post = contact.StaffPosition,
                    Contacts = ConvertToContractorContacts(contact).ToList(),
                    Gender = contact.Gender.GetValueOrDefault()
                }).ToList(),
                BankAccounts = mdmModel.BankAccounts.Select(bankAccount => new ContractorBankAccount()
                {
                    Bank = new ContractorBank()
                    {
                        BankName = bankAccount.Bank?.BankName,
                        BankIdentifierCode = bankAccount.Bank?.Bic,
                        CorrespondentAccountNumber = bankAccount.Bank?.Account,
                    },
                    AccountNumber = bankAccount.AccountNumber
                }).ToList(),
            };
            return mdmContractor;
        }

        /// <summary>
        /// Yields at most two entries, phone first and then email. A null value is skipped, so a
        /// contact with only an email yields one entry, while an empty string is still emitted.
        /// Callers materialise the result with ToList, so it is enumerated once per conversion.
        /// </summary>
        private IEnumerable<ContractorContact> ConvertToContractorContacts(Contact contact)
        {
            if (contact.Phone != null)
            {
                yield return new ContractorContact("phone", contact.Phone);
            }
            if (contact.Email != null)
            {
                yield return new ContractorContact("email", contact.Email);
            }
        }

        /// <summary>
        /// Applies the same phone-then-email rule to the company-level fields, so the company's own
        /// contacts use the same tags as its representatives' contacts.
        /// </summary>
        private IEnumerable<ContractorContact> ConvertToContractorContacts(Company company)
        {
            if (company.Phone != null)
            {
                yield return new ContractorContact("phone", company.Phone);
            }
            if (company.Email != null)
            {
                yield return new ContractorContact("email", company.Email);
            }
        }

        /// <summary>
        /// Preconditions: ModelId must have a value, because reading Value on an empty one throws,
        /// and every bank account must have a non-null Bank. Only the first contact of each type
        /// survives, so a representative with two phones comes back with one. ShortName is copied
        /// as is, with no fallback to Name.
        /// </summary>
        public Company Convert(Contractor localModel)
        {
            var localCompany = new Company()
            {
                Id = localModel.ModelId.Value,
                Name = localModel.Name,
                ShortName = localModel.ShortName,
                Inn = localModel.TaxpayerIdentificationNumber,
                Kpp = localModel.TaxRegistrationReasonCode,
                Ogrn = localModel.PrimaryStateRegistrationNumber,
                Address = localModel.Address is not null ? new Address()
                {
                    Country = localModel.Address.Country,
                    ZipCode = localModel.Address.ZipCode,
                    Region = localModel.Address.Region,
                    Location = localModel.Address.Locality,
                    Building = localModel.Address.House,
                    Street = localModel.Address.Street,
                } : new Address(),
                Contacts = localModel.Representatives.Select(x => new Contact()
                {
                    FirstName = x.FirstName,
                    LastName = x.LastName,
                    MiddleName = x.MiddleName,
                    Gender = x.Gender,
                    StaffPosition = x.Post,
                    Email = x.Contacts.FirstOrDefault(c => c.Type == "email")?.Value,
                    Phone = x.Contacts.FirstOrDefault(c => c.Type == "phone")?.Value,
                }).ToList(),
                BankAccounts = localModel.BankAccounts.Select(x => new BankAccount()
                    {
                        Bank = new Bank()
                        {
                            BankName = x.Bank.BankName,
                            Bic = x.Bank.BankIdentifierCode,
                            Account = x.Bank.CorrespondentAccountNumber,
                        },
                        AccountNumber = x.AccountNumber
                    }
                ).ToList(),
                Email = localModel.Contacts.FirstOrDefault(c => c.Type == "email")?.Value,
                Phone = localModel.Contacts.FirstOrDefault(c => c.Type == "phone")?.Value,
            };
            return localCompany;
        }
    }
}
