using Demands.Core.Model.Organization;

namespace Demands.Services.LanguageUtils;

public interface IGenderService
{
    /// <summary>The word (a past tense verb like "Создал") in the form of the gender.</summary>
    string Change(string word, Gender gender);

    /// <summary>The person's gender when it can be told from the name; null otherwise.</summary>
    Gender? DetectIfPossible(IPerson person);
}
