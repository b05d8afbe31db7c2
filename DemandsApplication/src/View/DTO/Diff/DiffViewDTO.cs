namespace Demands.Application.View.DTO.Diff;

/// <summary>A value of a document before and after a change; OldValue is kept only when it changed.</summary>
public class DiffViewDTO<T> : ViewDTO
{
	public T Value { get; set; }

	public T OldValue { get; set; }

	public bool IsChanged { get; set; }
}
