/*
 * A chain step whose Execute works on a shared PostNameFormatContext.
 */
using Solo.Toolbox.Chains;

namespace Demands.Services.PostNames;

public interface IPostNameFormatRule : IChainStep
{
    void Execute(PostNameFormatContext context);
}
