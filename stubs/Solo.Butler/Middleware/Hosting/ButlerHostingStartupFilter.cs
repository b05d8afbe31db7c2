// Stands in for Solo.Butler (Solo.Butler.Middleware.Hosting), the maker's sign-in library, which no package registry serves.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;

namespace Solo.Butler.Middleware.Hosting;

/// <summary>
/// Puts the sign-in server's endpoints at the start of the request pipeline.
/// </summary>
internal sealed class ButlerHostingStartupFilter : IStartupFilter
{
    public Action<IApplicationBuilder> Configure(Action<IApplicationBuilder> next) => app =>
    {
        app.UseMiddleware<ButlerHostingMiddleware>();
        next(app);
    };
}
