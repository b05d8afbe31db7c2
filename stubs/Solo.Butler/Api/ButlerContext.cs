// Stands in for Solo.Butler (Solo.Butler.Api), the maker's sign-in library, which no package registry serves.
using Solo.Butler.Options;

namespace Solo.Butler.Api;

internal sealed class ButlerContext(ButlerOptions options, IButlerTokenProvider tokenProvider) : IButlerContext
{
    public ButlerOptions Options { get; } = options;

    public IButlerTokenProvider TokenProvider { get; } = tokenProvider;
}
