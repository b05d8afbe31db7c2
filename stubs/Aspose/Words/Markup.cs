// Stand-in for Aspose.Words.Markup: content controls (w:sdt): title (alias), kind and content.
using System.Xml.Linq;

namespace Aspose.Words.Markup;

public enum SdtType
{
    RichText,
    PlainText,
    Date,
    DropDownList,
    ComboBox,
    Checkbox,
    Picture,
    RepeatingSection
}

public class StructuredDocumentTag : CompositeNode
{
    internal StructuredDocumentTag(Document document, XElement element) : base(document, element)
    {
    }

    public override NodeType NodeType => NodeType.StructuredDocumentTag;

    private XElement Properties => Element.Element(W + "sdtPr");

    internal override XElement Container
    {
        get
        {
            var content = Element.Element(W + "sdtContent");
            if (content == null)
            {
                content = new XElement(W + "sdtContent");
                Element.Add(content);
            }

            return content;
        }
    }

    public string Title => Properties?.Element(W + "alias")?.Attribute(W + "val")?.Value ?? string.Empty;

    /// <summary>A control that names no kind is rich text, as Word reads it.</summary>
    public SdtType SdtType
    {
        get
        {
            var kinds = Properties?.Elements().Select(x => x.Name.LocalName).ToHashSet() ?? new HashSet<string>();
            if (kinds.Contains("text")) return SdtType.PlainText;
            if (kinds.Contains("date")) return SdtType.Date;
            if (kinds.Contains("dropDownList")) return SdtType.DropDownList;
            if (kinds.Contains("comboBox")) return SdtType.ComboBox;
            if (kinds.Contains("checkbox")) return SdtType.Checkbox;
            if (kinds.Contains("picture")) return SdtType.Picture;
            if (kinds.Contains("repeatingSection")) return SdtType.RepeatingSection;
            return SdtType.RichText;
        }
    }
}
