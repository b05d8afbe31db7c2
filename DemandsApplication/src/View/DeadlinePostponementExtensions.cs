/*
 * Formats a postponement's new deadline as a Russian phrase that depends on its state, followed by
 * the date as "d MMMM yyyy". Any state other than Proposed or Accepted throws ArgumentException.
 */
using System;
using Demands.Core.Model.Signatures;

namespace Demands.Application.View;

public static class DeadlinePostponementExtensions
{
	public static string GetDeadlineText(this DeadlinePostponement postponement)
	{
		var phrase = postponement.State switch
		{
			DeadlinePostponementState.Proposed => "Запрошен перенос на",
			DeadlinePostponementState.Accepted => "Перенесено на",
			_ => throw new ArgumentException("Неверный статус переноса")
		};

		return $"{phrase} {postponement.NewDeadline:d MMMM yyyy}";
	}
}
