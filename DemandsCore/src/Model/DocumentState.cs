using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model;

/// <summary>
/// State of a document in its workflow. The first ten values keep the order of the mobile
/// client's DocumentState; the others are states that some document types or services use.
/// Canceled and Cancelled are two spellings of one state.
/// </summary>
public enum DocumentState
{
    [Display(Name = "На исполнении")] Implementing,
    [Display(Name = "Отклонено")] Rejected,
    [Display(Name = "На согласовании")] Approving,
    [Display(Name = "Исполнено")] Implemented,
    [Display(Name = "Отозвано")] Revoked,
    [Display(Name = "Удалено")] Deleted,
    [Display(Name = "Отказано в исполнении")] RefusedToImplement,
    [Display(Name = "Черновик")] Draft,
    [Display(Name = "На редактировании")] Editing,
    [Display(Name = "Согласовано")] Approved,
    /// <summary>Marked for physical deletion; storage queries skip such documents.</summary>
    [Display(Name = "К удалению")] ToDelete,
    [Display(Name = "Нет состояния")] None,
    [Display(Name = "Создан")] Created,
    [Display(Name = "Новый")] New,
    [Display(Name = "Подготовлен")] Prepared,
    [Display(Name = "Отправлен")] Sent,
    [Display(Name = "На подписании")] Signing,
    [Display(Name = "На утверждении")] RatificationSigning,
    [Display(Name = "Согласовано локально")] LocallyApproved,
    [Display(Name = "Зарегистрирован")] Registered,
    [Display(Name = "На ознакомлении")] OnAcquaintance,
    [Display(Name = "Ознакомление принято")] AcquaintanceAccepted,
    [Display(Name = "Действует")] Active,
    [Display(Name = "В работе")] Processing,
    [Display(Name = "Выполнен")] Completed,
    [Display(Name = "Завершен")] Finished,
    [Display(Name = "Окончен")] Ended,
    [Display(Name = "Закрыт")] Closed,
    [Display(Name = "В архиве")] Archived,
    [Display(Name = "Отменен")] Cancelled,
    Canceled = Cancelled,
    [Display(Name = "Аннулирован")] Voided,
    [Display(Name = "Уничтожен")] Destroyed,
    /// <summary>Transient state of a document being iterated over by a batch job.</summary>
    ITERATION
}
