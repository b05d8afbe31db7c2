namespace Demands.Services.LanguageUtils;

/// <summary>
/// One method that turns Russian text into its Latin spelling.
/// </summary>
public interface IRomanizer
{
    /// <summary>
    /// Романизирует указанный текст для русского языка.
    /// Это предполагает замену кириллических символов на их латинские аналоги
    /// в зависимости от положения в слове. Кроме того, выполняется определенная
    /// подстановка первых букв слова для улучшения результата транслитерации.
    /// </summary>
    string Romanize(string text);
}
