using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Infrastructure.Dll;

/// <summary>
/// Entry point of an external module: a DLL in the "modules" folder registers its services through
/// every concrete subclass it holds (each needs a public parameterless constructor).
/// </summary>
public abstract class DllModule
{
    public abstract void ConfigureServices(IServiceCollection services, IConfiguration configuration);
}
