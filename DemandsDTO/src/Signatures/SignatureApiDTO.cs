namespace Demands.DTO.Signatures;

public class SignatureApiDTO : ApiDTO
{
}
