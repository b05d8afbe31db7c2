/*
 * A support request adds nothing to the base document; only its type differs.
 */
namespace Demands.Mobile.DTO.Documents
{
    public class SupportRequestMobileDTO : DocumentMobileDTO
    {
    }
}
