/*
 * Builds a fixed catalogue of search token definitions, each held by a read-only property, and
 * indexes the catalogue by definition name so that Get can turn a stored name back into its
 * definition. The property initializers run before the constructor body, so every property is
 * already set when the constructor reads them by reflection. The list methods build a new list on
 * each call from the same instances. AllSuggestDefinitions is the view list without Text, and all
 * the defaults are in the view list, so a definition left out of ViewSearchDefinitions can be
 * neither searched nor suggested through these lists.
 */
using Demands.Core.Model.Search;

namespace Demands.Services.Search;

/// <summary>
/// Every kind of search token documents carry (what a token's value means), by name. A token's
/// definition is stored by its name, so a name must never change.
/// </summary>
public class TokenDefinitionProvider
{
    /// <summary>
    /// Keyed by each definition's own Name and compared ordinally, so lookups are case-sensitive:
    /// Get("Text") returns the Text property while Get("text") returns null. Only the constructor
    /// fills it.
    /// </summary>
    private readonly Dictionary<string, TokenDefinition> _byName;

    /// <summary>
    /// Each instance creates its own set of definitions, so definitions from two providers are
    /// distinct objects even when their names match.
    /// </summary>
    public TokenDefinitionProvider()
    {
        // GetType() gives the runtime type, so a subclass's public properties of type
        // TokenDefinition are indexed too. A property declared as a subclass of TokenDefinition
        // fails the exact type test and is skipped. ToDictionary throws if two definitions share a
        // Name, so each new property needs a name of its own.
        _byName = GetType().GetProperties()
            .Where(x => x.PropertyType == typeof(TokenDefinition))
            .Select(x => (TokenDefinition)x.GetValue(this))
            .ToDictionary(x => x.Name, StringComparer.Ordinal);
    }

    /// <summary>
    /// The first argument is the Name the index uses, and here and in every property below it
    /// equals the property name. Only Text and Number pass a third argument.
    /// </summary>
    public TokenDefinition Text { get; } = new("Text", "Текст", "Слова из текста, номера и вложений документа");

    public TokenDefinition Number { get; } = new("Number", "Номер", "Номер документа");

    public TokenDefinition DocumentType { get; } = new("DocumentType", "Вид документа");

    /// <summary>
    /// DocumentState is in ViewSearchDefinitions, but DocumentLocalState below is not, so the
    /// per-user state is reachable only through Get or its property.
    /// </summary>
    public TokenDefinition DocumentState { get; } = new("DocumentState", "Состояние документа");

    public TokenDefinition DocumentLocalState { get; } = new("DocumentLocalState", "Состояние документа для пользователя");

    public TokenDefinition DocumentUserStatus { get; } = new("DocumentUserStatus", "Статус");

    public TokenDefinition DocumentTypeHint { get; } = new("DocumentTypeHint", "Подсказка вида документа");

    public TokenDefinition AuthorEmployee { get; } = new("AuthorEmployee", "Автор");

    public TokenDefinition AuthorOrgUnit { get; } = new("AuthorOrgUnit", "Подразделение автора");

    public TokenDefinition ReceiverOrgUnit { get; } = new("ReceiverOrgUnit", "Подразделение получателя");

    public TokenDefinition ApproverEmployee { get; } = new("ApproverEmployee", "Согласующий");

    public TokenDefinition ImplementorEmployee { get; } = new("ImplementorEmployee", "Исполнитель");

    public TokenDefinition AccessGranterEmployee { get; } = new("AccessGranterEmployee", "Предоставивший доступ");

    public TokenDefinition Contractor { get; } = new("Contractor", "Контрагент");

    public TokenDefinition Tag { get; } = new("Tag", "Метка");

    public TokenDefinition SecurityClassification { get; } = new("SecurityClassification", "Гриф");

    /// <summary>
    /// Unlike SecurityClassification above, the copy number is in none of the lists, so it can be
    /// looked up by name but is not offered for search.
    /// </summary>
    public TokenDefinition SecurityClassificationNumber { get; } = new("SecurityClassificationNumber", "Номер экземпляра");

    public TokenDefinition PurchasingId { get; } = new("PurchasingId", "Номер закупки");

    public TokenDefinition Deadline { get; } = new("Deadline", "Срок исполнения");

    public TokenDefinition Predeadline { get; } = new("Predeadline", "Предварительный срок");

    public TokenDefinition DeadlinePostponement { get; } = new("DeadlinePostponement", "Перенос срока");

    public TokenDefinition CreateDate { get; } = new("CreateDate", "Дата создания");

    /// <summary>
    /// CreateDate is searchable and suggestible, while CreateTime can only be resolved by name.
    /// </summary>
    public TokenDefinition CreateTime { get; } = new("CreateTime", "Время создания");

    public TokenDefinition Year { get; } = new("Year", "Год");

    public TokenDefinition Month { get; } = new("Month", "Месяц");

    public TokenDefinition SubstitutionOrderFrom { get; } = new("SubstitutionOrderFrom", "Замещение с");

    public TokenDefinition SubstitutionOrderTo { get; } = new("SubstitutionOrderTo", "Замещение по");

    /// <summary>
    /// None of the definitions from here to the end appear in any of the lists below, so they are
    /// reached only by name through Get or through the properties themselves.
    /// </summary>
    public TokenDefinition ApprovementStateDate { get; } = new("ApprovementStateDate", "Дата согласования");

    public TokenDefinition LastEditTime { get; } = new("LastEditTime", "Время последнего изменения");

    public TokenDefinition LastApprovementTime { get; } = new("LastApprovementTime", "Время последнего согласования");

    public TokenDefinition LastApprovementDeliveryTime { get; } = new("LastApprovementDeliveryTime", "Время поступления на согласование");

    public TokenDefinition LastApprovementDelegationTime { get; } = new("LastApprovementDelegationTime", "Время передачи согласования");

    public TokenDefinition LastImplementationTime { get; } = new("LastImplementationTime", "Время последнего исполнения");

    public TokenDefinition LastImplementationDeliveryTime { get; } = new("LastImplementationDeliveryTime", "Время поступления на исполнение");

    public TokenDefinition LastImplementationDelegationTime { get; } = new("LastImplementationDelegationTime", "Время передачи исполнения");

    public TokenDefinition AttachmentCount { get; } = new("AttachmentCount", "Количество вложений");

    public TokenDefinition AcquaintanceProgress { get; } = new("AcquaintanceProgress", "Ход ознакомления");

    public TokenDefinition CoordinationProgress { get; } = new("CoordinationProgress", "Ход согласования");

    public TokenDefinition PreapprovementProgress { get; } = new("PreapprovementProgress", "Ход предварительного согласования");

    public TokenDefinition ImplementationProgress { get; } = new("ImplementationProgress", "Ход исполнения");

    public TokenDefinition DiscussionMessages { get; } = new("DiscussionMessages", "Сообщения обсуждения");

    public TokenDefinition ReadDiscussionMessages { get; } = new("ReadDiscussionMessages", "Прочитанные сообщения обсуждения");

    public TokenDefinition DiscussionIsRead { get; } = new("DiscussionIsRead", "Обсуждение прочитано");

    public TokenDefinition ListItemTitle { get; } = new("ListItemTitle", "Заголовок в списке");

    public TokenDefinition ListItemSubtitle { get; } = new("ListItemSubtitle", "Подзаголовок в списке");

    /// <summary>
    /// The task-list definitions have names of their own: TaskListItemDeadline and Deadline are
    /// separate index entries and separate objects.
    /// </summary>
    public TokenDefinition TaskListItemTitle { get; } = new("TaskListItemTitle", "Заголовок задачи");

    public TokenDefinition TaskListItemNumber { get; } = new("TaskListItemNumber", "Номер задачи");

    public TokenDefinition TaskListItemPendingTime { get; } = new("TaskListItemPendingTime", "Время поступления задачи");

    public TokenDefinition TaskListItemStartTime { get; } = new("TaskListItemStartTime", "Время начала задачи");

    public TokenDefinition TaskListItemPredeadline { get; } = new("TaskListItemPredeadline", "Предварительный срок задачи");

    public TokenDefinition TaskListItemDeadline { get; } = new("TaskListItemDeadline", "Срок задачи");

    public TokenDefinition TaskListItemImplementationState { get; } = new("TaskListItemImplementationState", "Состояние исполнения задачи");

    public TokenDefinition TaskListItemVerificationState { get; } = new("TaskListItemVerificationState", "Состояние проверки задачи");

    public TokenDefinition TaskListItemResponsible { get; } = new("TaskListItemResponsible", "Ответственный по задаче");

    public TokenDefinition TaskListItemRootId { get; } = new("TaskListItemRootId", "Корневая задача");

    /// <summary>
    /// A definition added after this one is indexed automatically, but it appears in a search or
    /// suggestion list only if it is also added to ViewSearchDefinitions.
    /// </summary>
    public TokenDefinition TaskListItemImplementedTime { get; } = new("TaskListItemImplementedTime", "Время исполнения задачи");

    /// <summary>The definition with the name; null for a null or unknown name.</summary>
    public TokenDefinition Get(string name) =>
        name != null && _byName.TryGetValue(name, out var definition) ? definition : null;

    /// <summary>Definitions a user may search by in the web and mobile clients.</summary>
    public List<TokenDefinition> ViewSearchDefinitions() => new()
    {
        Text,
        Number,
        DocumentType,
        DocumentState,
        DocumentUserStatus,
        AuthorEmployee,
        AuthorOrgUnit,
        ReceiverOrgUnit,
        ApproverEmployee,
        ImplementorEmployee,
        AccessGranterEmployee,
        Contractor,
        Tag,
        SecurityClassification,
        PurchasingId,
        Deadline,
        DeadlinePostponement,
        CreateDate,
        Year,
        Month,
        SubstitutionOrderFrom,
        SubstitutionOrderTo,
    };

    /// <summary>Definitions the public and tablet APIs search by: the same as the clients.</summary>
    public List<TokenDefinition> ApiSearchDefinitions() => ViewSearchDefinitions();

    /// <summary>Definitions a section may suggest (everything one can search by but the free text).</summary>
    public List<TokenDefinition> AllSuggestDefinitions() => ViewSearchDefinitions().Where(x => x != Text).ToList();

    /// <summary>Definitions a section suggests until its owner chooses others.</summary>
    public List<TokenDefinition> DefaultSuggestDefinitions() => new()
    {
        DocumentType,
        DocumentUserStatus,
        AuthorEmployee,
        AuthorOrgUnit,
        Tag,
        Deadline
    };
}
