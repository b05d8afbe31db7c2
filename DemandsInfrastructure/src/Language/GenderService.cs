/*
 * Adjusts Russian word endings for female gender and guesses a person's gender from the middle
 * name. Change rewrites only when gender is Female. DetectIfPossible returns null when there is no
 * middle name or when NPetrovich reports neither male nor female.
 */
using Demands.Core.Model.Organization;
using Demands.Services.LanguageUtils;
using NPetrovich.Utils;

namespace Demands.Infrastructure.Language;

public class GenderService : IGenderService
{
	public string Change(string word, Gender gender)
	{
		if (gender == Gender.Female)
		{
			// Endings are tested in this order and the first match wins; for example, a word
			// ending in "ый" gets the ending "ая".
			if (word.EndsWith("л"))
			{
				return $"{word}а";
			}
			if (word.EndsWith("ся"))
			{
				return $"{word[..^2]}ась";
			}
			if (word.EndsWith("ым"))
			{
				return $"{word[..^2]}ой";
			}
			if (word.EndsWith("ый"))
			{
				return $"{word[..^2]}ая";
			}
		}
		return word;
	}

    public Gender? DetectIfPossible(IPerson person)
    {
        if (person.MiddleName.IsNullOrEmpty())
            return null;

	    return GenderUtils.Detect(person.MiddleName)
	                      switch
	                      {
		                      NPetrovich.Gender.Male => Gender.Male,
		                      NPetrovich.Gender.Female => Gender.Female,
		                      _ => null,
	                      };
    }
}
