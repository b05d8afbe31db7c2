using Demands.Core.Model.Documents;
using Demands.Printing.DinkToDPF.DTO;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Razor.Internal;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace AspNetCoreGeneratedDocument;

/// <summary>
/// The "Document" print view (<see cref="Demands.Services.Templates.DefaultDocumentTemplate"/>),
/// written in the compiled form of the other views: the document's number, title, text and author,
/// then its approvers, each through the InlineSignatureTemplate view (the signature and the anchor
/// that marks the slot's place on the page).
/// </summary>
[global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Shared/Document.cshtml")]
internal sealed class Views_Shared_Document : RazorPage<Document>
{
    [RazorInject]
    public IHtmlHelper<Document> Html { get; private set; }

    public override async Task ExecuteAsync()
    {
        var print = Model.ToPrintDTO();
        var author = Model.AuthorProfile?.Employee.ToPrintDTO();
        WriteLiteral("<!DOCTYPE html>\n<html lang=\"ru\">\n<head>\n<meta charset=\"utf-8\" />\n");
        Write(await Html.PartialAsync("~/Views/Shared/DocumentStyle.cshtml"));
        WriteLiteral("</head>\n<body>\n<p>№ ");
        Write(print.Number);
        WriteLiteral("</p>\n<p class=\"title\">");
        Write(print.Title);
        // The text is stored as sanitised HTML.
        WriteLiteral("</p>\n<div>");
        WriteLiteral(Model.Text);
        WriteLiteral("</div>\n<p>");
        Write(string.Join(" ", new[] { author?.LastName, author?.FirstName, author?.MiddleName }.Where(x => !string.IsNullOrEmpty(x))));
        WriteLiteral("</p>\n");
        var approvers = print.InnerEmployees.Append(print.InnerChief).Concat(print.OuterApprovers).Append(print.Ratifier).Concat(print.Receivers);
        foreach (var slot in approvers.Where(x => x != null))
        {
            Write(await Html.PartialAsync("~/Views/Shared/InlineSignatureTemplate.cshtml", slot));
        }

        WriteLiteral("</body>\n</html>\n");
    }
}
