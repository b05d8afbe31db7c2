/*
 * Holds a file name and its raw bytes, both set once in the constructor.
 */
namespace Demands.Application.View.DTO;

public class FileViewDTO
{
    public string Name { get; private set; }

    public byte[] Value { get; private set; }

    public FileViewDTO(string name, byte[] value)
    {
        Name = name;
        Value = value;
    }
}
