/*
 * Carries a procuration's data as plain settable properties: its number, internal number, issue
 * and expiration dates, and lists of proxies, granters and authorities, each entry a small class
 * of string fields.
 */
using System;
using System.Collections.Generic;

namespace Demands.Infrastructure.ProcurationParsing;

public class ProcurationDTO 
{
    public string Number { get; set; }

    public string InternalNumber { get; set; }   

    public DateTime IssueDate { get; set; }
    
    public DateTime ExpirationDate { get; set; }

    /// <summary>
    /// Starts as an empty list rather than null, so callers can add or enumerate at once; Granters
    /// and Authorities work the same way.
    /// </summary>
    public List<ProcurationProxyDTO> Proxies { get; set; } = new List<ProcurationProxyDTO>();

    public List<ProcurationGranterDTO> Granters { get; set; } = new List<ProcurationGranterDTO>();

    public List<ProcurationAuthorityDTO> Authorities { get; set; } = new List<ProcurationAuthorityDTO>();
}

public class ProcurationProxyDTO
{
    public string Snils { get; set; }
    
    public string LastName { get; set; }

    public string FirstName { get; set; }

    public string MiddleName { get; set; }
}

public class ProcurationGranterDTO
{
    public string Inn { get; set; }

    public string Kpp { get; set; }
}

public class ProcurationAuthorityDTO
{
    public string Code { get; set; }

    public string Description { get; set; }
}
