// Stand-in for Aspose.Words: formats, save options, layout (revision display) and compare options.
namespace Aspose.Words
{
    public enum SaveFormat
    {
        Docx,
        Pdf,
        Html
    }

    public enum HeaderFooterType
    {
        FooterPrimary
    }
}

namespace Aspose.Words.Saving
{
    public class SaveOptions
    {
        public SaveFormat SaveFormat { get; protected set; }
    }

    public class HtmlSaveOptions : SaveOptions
    {
        public bool ExportFontsAsBase64 { get; set; }
        public bool ExportImagesAsBase64 { get; set; }

        public HtmlSaveOptions(SaveFormat saveFormat)
        {
            SaveFormat = saveFormat;
        }
    }
}

namespace Aspose.Words.Layout
{
    public enum RevisionColor
    {
        Auto,
        Black,
        Pink
    }

    public enum RevisionTextEffect
    {
        Color,
        StrikeThrough,
        Underline
    }

    public class RevisionOptions
    {
        public RevisionColor DeletedTextColor { get; set; } = RevisionColor.Auto;
        public RevisionTextEffect DeletedTextEffect { get; set; } = RevisionTextEffect.StrikeThrough;
        public RevisionColor InsertedTextColor { get; set; } = RevisionColor.Auto;
        public RevisionTextEffect InsertedTextEffect { get; set; } = RevisionTextEffect.Underline;
        public RevisionColor MovedToTextColor { get; set; } = RevisionColor.Auto;
        public RevisionTextEffect MovedToTextEffect { get; set; } = RevisionTextEffect.Underline;
    }

    public class LayoutOptions
    {
        public RevisionOptions RevisionOptions { get; } = new();
    }
}

namespace Aspose.Words.Comparing
{
    public enum Granularity
    {
        CharLevel
    }

    public class CompareOptions
    {
        public Granularity Granularity { get; set; }
    }
}
