// Stand-in for OnlineStorage (the maker's client of its online file storage service): a file as it
// goes to and comes from the storage.
namespace OnlineStorage;

public class FileContentStream
{
    public Guid Id { get; set; }

    public string Name { get; set; }

    public Stream Stream { get; set; }
}
