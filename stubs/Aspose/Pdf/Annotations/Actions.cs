// Stand-in for Aspose.Pdf.Annotations: actions of a PDF (read from and removed in the PDF's
// dictionaries through PDFsharp) and the annotations that carry them.
using PdfSharp.Pdf;

namespace Aspose.Pdf.Annotations;

public class PdfAction
{
    internal PdfDictionary Dictionary { get; }

    internal PdfAction(PdfDictionary dictionary)
    {
        Dictionary = dictionary;
    }

    /// <summary>
    /// Only JavaScript actions get their own type here, and any other action, such as a URI or
    /// go-to action, stays a plain PdfAction; Aspose.Pdf gives each kind of action its own class.
    /// </summary>
    internal static PdfAction From(PdfDictionary dictionary) =>
        dictionary == null ? null
        : dictionary.Elements.GetName("/S") == "/JavaScript" ? new JavascriptAction(dictionary)
        : new PdfAction(dictionary);
}

/// <summary>
/// This type has no constructor taking a script and no Script property, unlike the JavascriptAction
/// of Aspose.Pdf, so here an action can only be read from a file or removed.
/// </summary>
public class JavascriptAction : PdfAction
{
    internal JavascriptAction(PdfDictionary dictionary) : base(dictionary)
    {
    }
}

/// <summary>An action held under a key of a dictionary; setting null removes it.</summary>
internal sealed class ActionSlot
{
    private readonly PdfDictionary _owner;
    private readonly string _key;

    public ActionSlot(PdfDictionary owner, string key)
    {
        _owner = owner;
        _key = key;
    }

    public PdfAction Get() => _owner == null ? null : PdfAction.From(PdfObjects.Dictionary(_owner.Elements, _key));

    public void Set(PdfAction action)
    {
        if (_owner == null) return;
        if (action == null) _owner.Elements.Remove(_key);
        else _owner.Elements[_key] = action.Dictionary.Reference ?? (PdfItem)action.Dictionary;
    }
}

internal static class PdfObjects
{
    /// <summary>GetObject follows indirect references.</summary>
    public static PdfDictionary Dictionary(PdfDictionary.DictionaryElements elements, string key) =>
        elements.GetObject(key) as PdfDictionary;

    public static PdfArray Array(PdfDictionary.DictionaryElements elements, string key) =>
        elements.GetObject(key) as PdfArray;

    public static PdfDictionary Item(PdfArray array, int index) =>
        array.Elements[index] switch
        {
            PdfDictionary d => d,
            PdfSharp.Pdf.Advanced.PdfReference r => r.Value as PdfDictionary,
            _ => null
        };

    /// <summary>The additional-actions dictionary (/AA) of a dictionary, made on demand.</summary>
    public static PdfDictionary AdditionalActions(PdfDictionary owner) => owner == null ? null : Dictionary(owner.Elements, "/AA");
}

/// <summary>The chain of actions an annotation runs (/A and its /Next actions).</summary>
public class PdfActionCollection
{
    private readonly PdfDictionary _owner;

    internal PdfActionCollection(PdfDictionary owner)
    {
        _owner = owner;
    }

    private List<(PdfDictionary Holder, string Key, PdfDictionary Action)> Chain()
    {
        var result = new List<(PdfDictionary, string, PdfDictionary)>();
        if (_owner == null) return result;
        var holder = _owner;
        var key = "/A";
        var action = PdfObjects.Dictionary(holder.Elements, key);
        while (action != null && result.Count < 100)
        {
            result.Add((holder, key, action));
            holder = action;
            key = "/Next";
            action = PdfObjects.Dictionary(holder.Elements, key);
        }

        return result;
    }

    public int Count => Chain().Count;

    public PdfAction this[int index] => PdfAction.From(Chain()[index].Action);

    /// <summary>Removes the action; the actions after it move up one place.</summary>
    public void Delete(int index)
    {
        var chain = Chain();
        var (holder, key, action) = chain[index];
        var next = action.Elements.GetObject("/Next");
        if (next == null) holder.Elements.Remove(key);
        else holder.Elements[key] = next;
    }
}

public class Annotation
{
    internal PdfDictionary Dictionary { get; }

    internal Annotation(PdfDictionary dictionary)
    {
        Dictionary = dictionary;
    }

    public PdfActionCollection Actions => new(Dictionary);

    internal static Annotation From(PdfDictionary dictionary) => dictionary.Elements.GetName("/Subtype") switch
    {
        "/Link" => new LinkAnnotation(dictionary),
        "/Widget" => new WidgetAnnotation(dictionary),
        _ => new Annotation(dictionary)
    };
}

public class LinkAnnotation : Annotation
{
    internal LinkAnnotation(PdfDictionary dictionary) : base(dictionary)
    {
    }

    public PdfAction Action
    {
        get => new ActionSlot(Dictionary, "/A").Get();
        set => new ActionSlot(Dictionary, "/A").Set(value);
    }
}

public class WidgetAnnotation : Annotation
{
    internal WidgetAnnotation(PdfDictionary dictionary) : base(dictionary)
    {
    }

    public PdfAction OnActivated
    {
        get => new ActionSlot(Dictionary, "/A").Get();
        set => new ActionSlot(Dictionary, "/A").Set(value);
    }

    public new AnnotationActionCollection Actions => new(Dictionary);
}

/// <summary>The additional actions (/AA) of a widget, by trigger.</summary>
public class AnnotationActionCollection
{
    private readonly PdfDictionary _owner;

    internal AnnotationActionCollection(PdfDictionary owner)
    {
        _owner = owner;
    }

    private PdfAction Get(string key) => new ActionSlot(PdfObjects.AdditionalActions(_owner), key).Get();
    /// <summary>
    /// A widget with no /AA dictionary gives the slot no owner, so the value is dropped and setting
    /// a trigger does nothing in this stub; Aspose.Pdf adds the action.
    /// </summary>
    private void Set(string key, PdfAction value) => new ActionSlot(PdfObjects.AdditionalActions(_owner), key).Set(value);

    public PdfAction OnCalculate { get => Get("/C"); set => Set("/C", value); }
    public PdfAction OnEnter { get => Get("/E"); set => Set("/E", value); }
    public PdfAction OnExit { get => Get("/X"); set => Set("/X", value); }
    public PdfAction OnFormat { get => Get("/F"); set => Set("/F", value); }
    public PdfAction OnValidate { get => Get("/V"); set => Set("/V", value); }
    public PdfAction OnClosePage { get => Get("/PC"); set => Set("/PC", value); }
    public PdfAction OnHidePage { get => Get("/PI"); set => Set("/PI", value); }
    public PdfAction OnLostFocus { get => Get("/Bl"); set => Set("/Bl", value); }
    public PdfAction OnModifyCharacter { get => Get("/K"); set => Set("/K", value); }
    public PdfAction OnOpenPage { get => Get("/PO"); set => Set("/PO", value); }
    public PdfAction OnReceiveFocus { get => Get("/Fo"); set => Set("/Fo", value); }
    public PdfAction OnShowPage { get => Get("/PV"); set => Set("/PV", value); }
    public PdfAction OnPressMouseBtn { get => Get("/D"); set => Set("/D", value); }
    public PdfAction OnReleaseMouseBtn { get => Get("/U"); set => Set("/U", value); }
}
