namespace Demands.Application.View.DTO.Diff;

/// <summary>Makes value diffs of a document compared with an earlier snapshot of it.</summary>
public static class Diff
{
	public static DiffViewDTO<T> Unchanged<T>(T value) => new() { Value = value };

	public static DiffViewDTO<T> Changed<T>(T newValue, T oldValue) => new() { Value = newValue, OldValue = oldValue, IsChanged = true };
}
