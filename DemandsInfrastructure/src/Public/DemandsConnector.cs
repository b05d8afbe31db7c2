namespace Demands.Infrastructure.Public;

/// <summary>
/// The program's connector of Solo.Connect (message exchange with the maker's other products): the
/// type its serializer, transport and web hook are registered and started under.
/// </summary>
public sealed class DemandsConnector
{
}
