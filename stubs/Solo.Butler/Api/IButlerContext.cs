// Stands in for Solo.Butler (Solo.Butler.Api), the maker's sign-in library, which no package registry serves.
using Solo.Butler.Options;

namespace Solo.Butler.Api;

/// <summary>
/// What the sign-in library offers the program for calling other services: its settings and the
/// service account's tokens.
/// </summary>
public interface IButlerContext
{
    ButlerOptions Options { get; }

    IButlerTokenProvider TokenProvider { get; }
}
