namespace Demands.Application.View.DTO;

/// <summary>
/// An enum value for the web client: Value is the member name (sent back as is), Name its display
/// name.
/// </summary>
public class EnumValueViewDTO : ViewDTO
{
	public string Name { get; set; }

	public string Value { get; set; }

	public static EnumValueViewDTO Get<T>(T value) where T : struct, Enum
		=> new() { Name = value.GetDisplayName(), Value = value.ToString() };

	/// <summary>Null for no value.</summary>
	public static EnumValueViewDTO Get<T>(T? value) where T : struct, Enum
		=> value.HasValue ? Get(value.Value) : null;

	/// <summary>Every member of the enum, in declaration order.</summary>
	public static EnumValueViewDTO[] GetAll<T>() where T : struct, Enum
		=> Enum.GetValues<T>().Select(x => Get(x)).ToArray();
}
