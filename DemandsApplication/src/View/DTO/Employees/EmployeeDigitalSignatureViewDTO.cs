/*
 * View of an employee's digital signature certificate. It holds an id, a serial number and a
 * validity window with nullable ends. It also gives the certificate owner as an enum value view,
 * plus the organization and person it belongs to.
 */
using System;
using Demands.Common;
using Demands.Core.Model.Signatures;

namespace Demands.Application.View.DTO.Employees;

public class EmployeeDigitalSignatureViewDTO : ViewDTO
{
    public Guid Id { get; set; }

    public string SerialNumber { get; set; }

    public DateTime? ValidFromDate { get; set; }

    public DateTime? ValidToDate { get; set; }

    public EnumValueViewDTO CertificateOwner { get; set; }

    public OrgUnitViewDTO Organization { get; set; }

    public EmployeeViewDTO Person { get; set; }
}
