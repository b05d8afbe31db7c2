/*
 * Renders one signature slot as a flex row. The owner's post name sits on the left, a signing box
 * in the middle, and the owner's initials with optional signer and date lines on the right; the
 * signature comment floats below the row. The view data keys DeclensionCase, ShowDate,
 * ShowDateTime and CustomPostName steer the wording and which date line appears. The middle box
 * shows the facsimile through the shared Facsimile view when ShouldRenderFacsimile is true,
 * otherwise the slot State unless HasScratch is set. It always carries a hidden slot-anchor marker
 * with the slot Id. Post names, declension and the grounds-document lookup come from injected
 * services.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line hidden
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Razor;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Demands;
    using Demands.Core;
    #nullable restore
#line 1 "/Views/Shared/InlineSignatureTemplate.cshtml"
using Demands.Core.Model.Extensions;

#line default
#line hidden
#nullable disable
#nullable restore
#line 2 "/Views/Shared/InlineSignatureTemplate.cshtml"
using Demands.Printing.DinkToDPF.DTO;

#line default
#line hidden
#nullable disable
#nullable restore
#line 3 "/Views/Shared/InlineSignatureTemplate.cshtml"
using Demands.Services.Extensions;

#line default
#line hidden
#nullable disable
#nullable restore
#line 4 "/Views/Shared/InlineSignatureTemplate.cshtml"
using Demands.Templates.Extensions;

#line default
#line hidden
#nullable disable
#nullable restore
#line 5 "/Views/Shared/InlineSignatureTemplate.cshtml"
using Demands.Templates.Views.Models;

#line default
#line hidden
#nullable disable
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Shared/InlineSignatureTemplate.cshtml")]
    #nullable restore
    internal sealed class Views_Shared_InlineSignatureTemplate : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Demands.Printing.DinkToDPF.DTO.SignatureSlotPrintDTO>
    #nullable disable
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            WriteLiteral("\r\n");
            WriteLiteral("\r\n");

#line 9 "/Views/Shared/InlineSignatureTemplate.cshtml"
   
        // An absent key gives null, and null is passed on to the naming calls; a stored value of
        // another type makes the unboxing cast throw.
        var declensionCase = (DeclensionCase?) ViewData["DeclensionCase"];
        var showDate = (bool?) ViewData["ShowDate"] ?? false;
        // ShowDateTime defaults to the opposite of ShowDate. With neither key set, only the time
        // line shows. ShowDate true alone shows only the long date. Setting both to true shows
        // both lines, and setting both to false shows none.
        var showDateTime = (bool?) ViewData["ShowDateTime"] ?? !showDate;
        // Taken before the branch below but only used when the facsimile is rendered; Model!
        // asserts a non-null model without checking it.
        var facsimile = Model!.GetSlotFacsimile();
        // Without CustomPostName the service builds the owner's full post name in the requested
        // case. A custom name is declined instead with GetValueOrDefault, so an absent case
        // becomes the enum's default value rather than null.
        var personName = (string?) ViewData["CustomPostName"] == null
            ? PostNameService.GetFullPostNameInDeclension(Model.Owner, declensionCase)
            : Declension.Phrase((string?) ViewData["CustomPostName"]!, declensionCase.GetValueOrDefault());
    
#line default
#line hidden
#nullable disable
            WriteLiteral("<div style=\"width: 100%\">\r\n    <div class=\"row\">\r\n        <div");
            // With exactly one value, a null or false value would drop the attribute, but this
            // expression always yields a string. For example, a 40-character name gets width: 60%;
            // and wraps, while a name of 35 characters or fewer stays on one line.
            BeginWriteAttribute("style", " style=\"", 1148, "\"", 1221, 1);
            WriteAttributeValue("", 1156, 
#nullable restore
#line 19 "/Views/Shared/InlineSignatureTemplate.cshtml"
                       personName.Length > 35 ? "width: 60%;" : "white-space: nowrap;"

#line default
#line hidden
#nullable disable
            , 1156, 65, false);
            EndWriteAttribute();
            WriteLiteral(">\r\n            ");
#nullable restore
#line 20 "/Views/Shared/InlineSignatureTemplate.cshtml"
       // Write HTML-encodes the name.
       Write(personName.Capitalize());

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n        </div>\r\n        <div");
            // Zero values yield an empty style attribute. The flex-1 class makes this column take
            // the row's remaining width, and its relatively positioned 1rem-high child is the box
            // the Facsimile div positions against.
            BeginWriteAttribute("style", " style=\"", 1289, "\"", 1297, 0);
            EndWriteAttribute();
            WriteLiteral(" class=\"flex-1\">\r\n            <div style=\"width: 100%; height: 1rem; position: relative;\">\r\n");
#nullable restore
#line 23 "/Views/Shared/InlineSignatureTemplate.cshtml"
                
                    
                // The facsimile takes priority. The State text shows only without it and without
                // HasScratch, so a slot with HasScratch and no facsimile leaves the box empty
                // apart from the anchor.
                if (Model!.ShouldRenderFacsimile())
                {
                    // PartialAsync returns HTML content, which Write emits without encoding it
                    // again.
                    Write(await Html.PartialAsync("~/Views/Shared/Facsimile.cshtml", new FacsimileViewModel(facsimile)));
                }
                else if (!Model.HasScratch)
                {
                    
#line default
#line hidden
#nullable disable
            WriteLiteral("                    <div style=\"text-align: center; color: rgb(0,0,255); font-family: Segoe Print, Segoe Script, serif; font-size: 0.85rem;\">");
#nullable restore
#line 33 "/Views/Shared/InlineSignatureTemplate.cshtml"
                                                                                                                                                     Write(Model.State);

#line default
#line hidden
#nullable disable
            WriteLiteral("</div>\r\n");
#nullable restore
#line 34 "/Views/Shared/InlineSignatureTemplate.cshtml"
                }
                

#line default
#line hidden
#nullable disable
            // A 3px transparent line at the box centre, so the text slot-anchor: plus the slot Id
            // is in the output but not visible.
            WriteLiteral("                <div style=\"font-size: 3px; top: 50%; right: 50%; position: absolute; white-space: nowrap; color: transparent;\">slot-anchor:");
#nullable restore
#line 37 "/Views/Shared/InlineSignatureTemplate.cshtml"
                                                                                                                                                  Write(Model.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral("</div>\r\n            </div>\r\n        </div>\r\n        <div style=\"text-align: right;\">\r\n            <div style=\"white-space: nowrap;\">\r\n                ");
#nullable restore
#line 42 "/Views/Shared/InlineSignatureTemplate.cshtml"
           // Owner initials with last name, declined with the same case as the post name.
           Write(Model.Owner.Employee.ToInitialsWithLastName(declensionCase));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line 43 "/Views/Shared/InlineSignatureTemplate.cshtml"
                
                    
                if (Model.ShowSigner())
                {
                
#line default
#line hidden
#nullable disable
            // Shows the real employee behind the signer profile, between slashes, under the
            // owner's name.
            WriteLiteral("                    <div class=\"comment\">/ ");
#nullable restore
#line 46 "/Views/Shared/InlineSignatureTemplate.cshtml"
                                                Write(Model.Signature.SignerProfile.RealEmployee.GetInitialsWithLastName());

#line default
#line hidden
#nullable disable
            WriteLiteral(" /</div>\r\n");
#nullable restore
#line 47 "/Views/Shared/InlineSignatureTemplate.cshtml"
                    // A null, empty or whitespace number skips the two-line note "(on the basis of
                    // document / № number)".
                    var groundsDocumentNumber = Model.Signature.GetGroundsDocumentNumber(SubstitutionService);
                    if (!string.IsNullOrWhiteSpace(groundsDocumentNumber))
                    {
                    
#line default
#line hidden
#nullable disable
            WriteLiteral("                        <div class=\"comment\">(на основании документа</div>\r\n                        <div class=\"comment\">№ ");
#nullable restore
#line 50 "/Views/Shared/InlineSignatureTemplate.cshtml"
                                            Write(groundsDocumentNumber);

#line default
#line hidden
#nullable disable
            WriteLiteral(")</div>\r\n");
#nullable restore
#line 51 "/Views/Shared/InlineSignatureTemplate.cshtml"
                    }
                }
                if (showDateTime) {

#line default
#line hidden
#nullable disable
            WriteLiteral("                    <div class=\"comment\">");
#nullable restore
#line 53 "/Views/Shared/InlineSignatureTemplate.cshtml"
                                    // A null Signature makes the expression null, so nothing is
                                    // written. Otherwise it gives a two-digit day, the culture's
                                    // month name, and 24-hour time.
                                    Write(Model.Signature?.Time.ToString("dd MMMM, HH:mm"));

#line default
#line hidden
#nullable disable
            WriteLiteral("</div>\r\n");
#nullable restore
#line 54 "/Views/Shared/InlineSignatureTemplate.cshtml"
                }
                if (showDate) {

#line default
#line hidden
#nullable disable
            WriteLiteral("                    <div class=\"comment\">");
#nullable restore
#line 55 "/Views/Shared/InlineSignatureTemplate.cshtml"
                                    // Uses the current culture's long date pattern; writes nothing
                                    // when Signature is null.
                                    Write(Model.Signature?.Time.ToLongDateString());

#line default
#line hidden
#nullable disable
            WriteLiteral("</div>\r\n");
#nullable restore
#line 56 "/Views/Shared/InlineSignatureTemplate.cshtml"
                }

#line default
#line hidden
#nullable disable
            WriteLiteral("            </div>\r\n        </div>\r\n    </div>\r\n    <div class=\"comment\" style=\"max-width: 45%; float: right;\">");
#nullable restore
#line 59 "/Views/Shared/InlineSignatureTemplate.cshtml"
                                                          // The comment is floated right at most 45% wide,
                                                          // encoded, and empty when Signature is null.
                                                          Write(Model.Signature?.Comment);

#line default
#line hidden
#nullable disable
            WriteLiteral("</div>\r\n</div>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Builds the declined full post name when no CustomPostName is given.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Demands.Services.PostNames.IPostNameService PostNameService { get; private set; } = default!;
        /// <summary>
        /// Passed to GetGroundsDocumentNumber to find the grounds document shown under the signer.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Demands.Services.ISubstitutionService SubstitutionService { get; private set; } = default!;
        /// <summary>
        /// Declines a CustomPostName phrase into the requested case.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Demands.Services.LanguageUtils.Declensions.IDeclensionService Declension { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; } = default!;
        /// <summary>
        /// Used for PartialAsync when the facsimile is rendered.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Demands.Printing.DinkToDPF.DTO.SignatureSlotPrintDTO> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
