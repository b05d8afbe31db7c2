/*
 * Input for the register-procuration handler: ids for the procuration and its uploaded document
 * and signature files, draft prefill data, and access receivers.
 */
using System;
using System.Collections.Generic;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Queries;

namespace Demands.Application.View.DTO.Command
{
    public class RegisterProcurationCommandViewDTO : CommandViewDTO
    {
        /// <summary>
        /// All three ids are nullable, but the handler rejects the command if any is missing.
        /// </summary>
        public Guid? ProcurationId { get; set; }

        public Guid? ProcurationFileId { get; set; }

        public Guid? ProcurationSignatureFileId { get; set; }

        /// <summary>
        /// Set in FillDraft from the employee's registered signatures.
        /// </summary>
        public bool NeedDigitalSignature { get; set; }

        public ParseProcurationQueryViewDTO ParseProcurationQuery { get; set; }

        /// <summary>
        /// Defaults to an empty array, so omitting receivers is allowed.
        /// </summary>
        public IReadOnlyCollection<EmployeeDetailsViewDTO> AccessReceivers { get; set; } = Array.Empty<EmployeeDetailsViewDTO>();
    }
}
