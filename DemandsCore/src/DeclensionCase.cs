namespace Demands.Core;

/// <summary>
/// Grammatical case a name or phrase is declined to.
/// </summary>
public enum DeclensionCase
{
    Nominative,
    Genitive,
    Dative,
    Accusative,
    Instrumental,
    Prepositional,

    /// <summary>The phrase as written in the normative (reference) form, not declined.</summary>
    Normative,

    // Lower-case spellings used by the declension proposal handler; same values as above.
    genitive = Genitive,
    dative = Dative,
    accusative = Accusative,
    instrumental = Instrumental,
    prepositional = Prepositional
}
