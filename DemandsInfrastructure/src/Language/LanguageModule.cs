/*
 * Registers the language services for dependency injection: the pass-through romanizer, declension
 * and gender services as singletons, and the text diff service per scope.
 */
using Demands.Common;
using Demands.Services.LanguageUtils;
using Demands.Services.LanguageUtils.Declensions;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Infrastructure.Language;

public class LanguageModule : IModule
{
    public void RegisterServices(IServiceCollection batch)
    {
        batch.AddSingleton<IRomanizer, DummyRomanizer>();
        batch.AddSingleton<IDeclensionService, DeclensionService>();
        batch.AddSingleton<IGenderService, GenderService>();
        batch.AddScoped<ITextDiffService, TextDiffService>();
    }
}
