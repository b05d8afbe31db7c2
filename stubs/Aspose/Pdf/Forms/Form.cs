// Stand-in for Aspose.Pdf.Forms: the interactive form of a PDF: its fields, each a widget
// annotation holding its child widgets.
using System.Collections;
using Aspose.Pdf.Annotations;
using PdfSharp.Pdf;

namespace Aspose.Pdf.Forms;

public class Form
{
    private readonly PdfDocument _pdf;

    internal Form(PdfDocument pdf)
    {
        _pdf = pdf;
    }

    public IReadOnlyList<Field> Fields
    {
        get
        {
            var acroForm = PdfObjects.Dictionary(_pdf.Internals.Catalog.Elements, "/AcroForm");
            var fields = acroForm == null ? null : PdfObjects.Array(acroForm.Elements, "/Fields");
            if (fields == null) return Array.Empty<Field>();
            return Enumerable.Range(0, fields.Elements.Count)
                .Select(i => PdfObjects.Item(fields, i))
                .Where(x => x != null)
                .Select(x => new Field(x))
                .ToList();
        }
    }
}

public class Field : WidgetAnnotation, IEnumerable<WidgetAnnotation>
{
    internal Field(PdfDictionary dictionary) : base(dictionary)
    {
    }

    public IEnumerator<WidgetAnnotation> GetEnumerator()
    {
        var kids = PdfObjects.Array(Dictionary.Elements, "/Kids");
        if (kids == null) yield break;
        for (var i = 0; i < kids.Elements.Count; i++)
        {
            if (PdfObjects.Item(kids, i) is { } kid) yield return new WidgetAnnotation(kid);
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
