// Stands in for Solo.Butler (Solo.Butler.Extensions), the maker's sign-in library, which no package registry serves.
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Solo.Butler.Api;
using Solo.Butler.Authentication;
using Solo.Butler.Middleware.Hosting;
using Solo.Butler.Options;

namespace Solo.Butler.Extensions;

public static class ButlerServiceCollectionExtensions
{
    /// <summary>
    /// Registers the sign-in: <see cref="ButlerOptions"/> bound from the "Butler" section, JWT bearer
    /// authentication over the signing key (the default scheme), the sign-in server's endpoints under
    /// <c>butler/{route}/</c>, the authentication type, and <see cref="IButlerContext"/>.
    /// </summary>
    public static IServiceCollection AddButler(this IServiceCollection services, IConfiguration configuration)
    {
        var options = configuration.GetSection(ButlerOptions.SectionName).Get<ButlerOptions>() ?? new ButlerOptions();
        var issuer = new ButlerTokenIssuer(options);

        services.AddSingleton(options);
        services.AddSingleton(issuer);
        services.AddSingleton<IButlerTokenProvider, ServiceAccountTokenProvider>();
        services.AddSingleton<IButlerContext, ButlerContext>();
        services.AddSingleton<IAuthenticationTypeProvider, OptionsAuthenticationTypeProvider>();
        services.AddTransient<IStartupFilter, ButlerHostingStartupFilter>();

        services
            .AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
            .AddJwtBearer(jwt =>
            {
                // Claim names stay as issued, so "user_id", "name" and "role" are read as they are.
                jwt.MapInboundClaims = false;
                jwt.TokenValidationParameters = issuer.GetValidationParameters();
            });

        return services;
    }
}
