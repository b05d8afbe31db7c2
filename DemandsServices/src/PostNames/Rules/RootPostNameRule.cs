/*
 * Empty starting step of the post-name chain: it declares no dependency, does nothing, and the
 * org-unit-number rule declares a dependency on it.
 */
using Demands.Services.LanguageUtils.Declensions;
using Solo.Toolbox.Chains;

namespace Demands.Services.PostNames.Rules;

public class RootPostNameRule : IPostNameFormatRule
{
    public RootPostNameRule(IDeclensionService declensionService)
    {
        DeclensionService = declensionService;
    }

    protected IDeclensionService DeclensionService { get; }

    public bool IsDependentOn(IChainStep step) => false;

    /// <summary>
    /// Virtual and empty, so a subclass can override it to add work to this step.
    /// </summary>
    public virtual void Execute(PostNameFormatContext context)
    {
    }
}
