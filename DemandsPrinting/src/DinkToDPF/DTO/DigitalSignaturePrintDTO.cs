namespace Demands.Printing.DinkToDPF.DTO;

/// <summary>
/// The certificate of a digital signature; the dates stay unset when the certificate is not known.
/// </summary>
public class DigitalSignaturePrintDTO
{
    public string SerialNumber { get; set; }

    public DateTime? ValidFromDate { get; set; }

    public DateTime? ValidToDate { get; set; }
}
