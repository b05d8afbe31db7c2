/*
 * The signature put on a slot: the signer's profile, the time of signing and a comment.
 */
using Demands.DTO.Employee;

namespace Demands.DTO.Signatures;

public class SignatureApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public ProfileApiDTO SignerProfile { get; set; }

    public DateTime Time { get; set; }

    public string Comment { get; set; }
}
