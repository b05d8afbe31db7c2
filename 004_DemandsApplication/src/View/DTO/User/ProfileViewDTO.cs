namespace Demands.Application.View.DTO.User;

public class ProfileViewDTO : ViewDTO
{
}
