namespace Demands.Application.View.DTO.Queries;

public class GetPrototypeBlankQueryViewDTO : QueryViewDTO
{
}
