/*
 * Formats how long something has been in work as Russian text, starting from an optional start
 * time.
 */
using System;
using Demands.Common;

namespace Demands.Core.Converters;

public static class DateTimeExtensions
{
	public static string GetDaysInWorkDurationString(this DateTime? self)
	{
		if (!self.HasValue) return "Не в работе";
		// The cast truncates, so 1.9 days gives 1. A future start time gives zero or a negative
		// number.
		var days = (int) (SystemTime.Now - self.Value).TotalDays;
		if (days <= 0) return "менее 1 дня в работе";
		return $"{days.ToQuantity(new[] { "день", "дня", "дней" })} в работе";
	}
}
