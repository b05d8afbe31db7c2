/*
 * Maps a template name to a .docx path in the configured folder, resolving a relative folder
 * against the application base directory: WordTemplates and Letter give
 * <base>/WordTemplates/Letter.docx.
 */
namespace Demands.Printing.WordTemplates;

internal sealed class WordTemplateLocator(WordTemplatesConfiguration config)
{
    private readonly WordTemplatesConfiguration _config = config;

    public string GetTemplateFilePath(string templateName)
    {
        string folderPath = Path.IsPathFullyQualified(_config.FolderPath)
            ? _config.FolderPath
            : Path.Combine(AppContext.BaseDirectory, _config.FolderPath);

        string filePath = Path.Combine(folderPath, templateName + ".docx");
        return filePath;
    }
}
