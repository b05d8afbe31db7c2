using Demands.Core.Model.Signatures;

namespace Demands.Application.Mobile.Services;

/// <summary>
/// Orders implementation slots for display: by the number of their task (numbers compared as
/// numbers where they are), then by deadline (none last), then by the owner's name.
/// </summary>
public sealed class ImplementationSlotComparer : IComparer<ImplementationSlot>
{
	public static readonly ImplementationSlotComparer Instance = new();

	private ImplementationSlotComparer()
	{
	}

	public int Compare(ImplementationSlot x, ImplementationSlot y)
	{
		if (ReferenceEquals(x, y))
			return 0;
		if (x is null)
			return -1;
		if (y is null)
			return 1;

		var result = CompareNumbers(x.Task?.Number, y.Task?.Number);
		if (result != 0)
			return result;

		result = (x.Deadline ?? DateTime.MaxValue).CompareTo(y.Deadline ?? DateTime.MaxValue);
		if (result != 0)
			return result;

		return string.Compare(x.Owner?.Employee?.GetFullName(), y.Owner?.Employee?.GetFullName(), StringComparison.CurrentCulture);
	}

	private static int CompareNumbers(string x, string y)
	{
		if (int.TryParse(x, out var a) && int.TryParse(y, out var b))
			return a.CompareTo(b);
		return string.Compare(x, y, StringComparison.CurrentCulture);
	}
}
