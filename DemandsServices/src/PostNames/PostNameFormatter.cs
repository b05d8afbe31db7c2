/*
 * Holds the injected post-name format rules as a chain that the ChainRunner base class runs.
 */
using System.Collections.Generic;
using Demands.Core.Model.Organization;
using Solo.Toolbox.Chains;

namespace Demands.Services.PostNames;

public class PostNameFormatter : ChainRunner<IPostNameFormatRule>
{
    public PostNameFormatter(IEnumerable<IPostNameFormatRule> steps) : base(steps)
    {
    }
}
