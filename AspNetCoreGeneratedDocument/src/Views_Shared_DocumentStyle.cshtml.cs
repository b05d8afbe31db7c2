/*
 * Renders a fixed CSS stylesheet as one HTML style element for laying out printable document
 * pages. ExecuteAsync writes the whole block as a single unencoded literal. It reads no model,
 * view data or injected service, so it produces the same output on every call. The rules cover
 * page margins and base font size, a flex row of cells, signature and facsimile boxes, a bordered
 * digital-signature stamp, table borders and page-break avoidance. A family of body-text classes
 * uses name suffixes to select font size, line height, paragraph spacing and alignment.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line hidden
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Razor;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    #nullable restore
#line 1 "/Views/Shared/DocumentStyle.cshtml"

#line default
#line hidden
#nullable disable
    // Ties the class to the view path that callers use to find it, as the signature view does when
    // it passes a shared view path to PartialAsync.
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Shared/DocumentStyle.cshtml")]
    #nullable restore
    internal sealed class Views_Shared_DocumentStyle : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    #nullable disable
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // The html rule sets font-size to 150%, so every rem value below scales by that
            // factor. The r- classes under .body-text encode a number in their suffix, with a
            // hyphen as the decimal point: r-line-height-1-15 gives line-height 1.15, and
            // r-paragraph-spacing-1-5 puts a 1.5rem top margin on whatever follows the tagged p,
            // ul, ol or table. r-text-size-14 gives 0.875rem, which is the suffix divided by 16.
            // Each ol resets its own counter and counters(item, '.') joins all levels, so the
            // second item nested under a first item prints 1.2. followed by a non-breaking space.
            WriteLiteral(@"<style>
    html {
        font-size: 150%;
        word-break: break-word;
    }
    body {
        margin: 0 1cm 0 2.5cm;
        color: #000;
    }
    .row {
        display: -webkit-box;
        display: -webkit-flex;
        display: flex;
    }
    .cell {
        width: 50%;
        box-sizing: border-box;
    }
    .cell_left {
        padding: 0 0 0 1rem;
    }
    .cell_right {
        text-align: right;
    }
    .flex-1 {
        -webkit-box-flex: 1;
        flex: 1;
    }
    .signer {
    }
    .facsimile {
        height: 1rem;
        width: 40%;
        margin: 0 0 0.33rem;
    }
    .signature {
        height: 1rem;
        border-bottom: 1px solid;
        width: 40%;
        margin: 0 0 0.33rem;
    }
    .signature_inline {
        margin-right: 1rem;
    }
    .comment {
        font-size: 0.875rem;
        color: rgba(0, 0, 0, 0.56);
    }
    .title {
        font-weight: 600;
        margin: 0 0 2rem;
    }
    .list-title {
        margin: 0 0 1rem;
    }
    .indent-1 {
        margin: 0 0 0.33rem;
    }
    .indent-2 {
        margin: 0 0 1rem;
    }
    .indent-3 {
        margin: 0 0 3rem;
    }
    .inner-indent-1 {
        padding: 0 0 0.33rem;
    }
    .inner-indent-2 {
        padding: 0 0 1rem;
    }
    .inner-indent-3 {
        padding: 0 0 3rem;
    }
    .author {
        font-size: 0.875rem;
    }
    
    td, th {
        border: 1px solid #444;
        padding: 5px;
    }
    
    table {
        border-collapse: collapse;
        word-break: normal !important;
        width: 100%;
    }
    
    tr, td, th {
        page-break-inside: avoid;
        break-inside: avoid;
    }

    td {
        vertical-align: top;
    }

    th {
        vertical-align: top;
        text-align: left;
    }
    
    .avoid-break {
        page-break-inside: avoid;
    }
    .break {
        page-break-after: always;
    }
    .caption {
        font-size: 0.9rem;
        font-weight: 600;
        margin: 0 0 0.25rem;
    }
    .order-stamp {
        width: 280px;
    }
    .header {
        white-space: pre-line;
        text-align: center;
        margin-bottom: 2rem;
    }
    .order-number {
        width: 280px;
        text-align: center;
        margin-top: 0.5rem;
        margin-bottom: 3rem;
    }

    .digital-sign-stamp {
        padding: 1rem;
        color: rgb(0,0,255);
        border: 1px solid;
        font-family: Arial, sans-serif;
        position: relative;
    }

    .digital-sign-stamp table {
        width: 100%;
        border-collapse: collapse;
        border: none;
    }

    .digital-sign-stamp th, .digital-sign-stamp td {
        border: none;
        white-space: nowrap;
        font-size: 0.5625rem;
        padding: 0;
        font-weight: 300;
    }

    .digital-sign-stamp th {
        padding-bottom: 0.35rem;
        font-weight: 400;
    }

    .digital-sign-stamp-title {
        margin-bottom: 0.55rem;
        font-size: 0.875rem;
        letter-spacing: 0.01em;
    }

    .digital-sign-stamp-id {
        font-size: 0.5625rem;
        background: #fff;
        padding: 0 0.25rem;
        position: absolute;
        top: -0.5rem;
        right: 0.75rem;
    }


    .emul-table-header {
        display: table-row;
        width: 100%;
        font-size: .85rem;
        font-weight: 600;
        text-align: center;
    }
    .emul-table-header-cell {
        display: table-cell;
        border: 2px solid rgba(0,0,0,.5);
        border-left-width: 2px;
        border-right-width: 2px;
        border-top-width: 2px;
        box-sizing: border-box;
        padding: 0.33rem;
    }
    .emul-table-cell {
        display: table-cell;
        border: 1px solid rgba(0,0,0,.5);
        border-left-width: 2px;
        border-right-width: 2px;
        box-sizing: border-box;
        padding: 0.33rem;
    }

    .body-text {
        /*margin-right: 0.33rem;*/ 
    }
     
    .body-text b,
    .body-text strong {
      font-weight: 600;
    }
    
    .body-text p {
        margin: 0;
    }
    
    .body-text p,
    .body-text li {
      font-size: 1rem;
      line-height: 1.3;
    }
    
    .body-text .r-text-size-12,
    .body-text .r-text-size-12 li {
      font-size: 0.75rem;
    }
    
    .body-text .r-text-size-14,
    .body-text .r-text-size-14 li {
      font-size: 0.875rem;
    }
    
    .body-text .r-text-size-16,
    .body-text .r-text-size-16 li {
      font-size: 1rem;
    }
    
    .body-text .r-text-size-18,
    .body-text .r-text-size-18 li {
      font-size: 1.125rem;
    }
    
    .body-text p.r-text-indent {
      text-indent: 1.25rem;
    }
    
    .text-indent {
      text-indent: 1.25rem;
    }
    
    .text-indent-2 {
      text-indent: 2.5rem;
    }
    
    .body-text ol.r-text-indent,
    .body-text ul.r-text-indent {
      margin-left: 2.5rem;
    }
    
    .body-text .r-line-height-1,
    .body-text .r-line-height-1 li {
      line-height: 1;
    }
    .body-text .r-line-height-1-15,
    .body-text .r-line-height-1-15 li {
      line-height: 1.15;
    }
    .body-text .r-line-height-1-3,
    .body-text .r-line-height-1-3 li {
      line-height: 1.3;
    }
    .body-text .r-line-height-1-5,
    .body-text .r-line-height-1-5 li {
      line-height: 1.5;
    }
    .body-text .r-line-height-2,
    .body-text .r-line-height-2 li {
      line-height: 2;
    }
    .body-text .r-line-height-2-5,
    .body-text .r-line-height-2-5 li {
      line-height: 2.5;
    }
    
    .body-text p + *,
    .body-text ul + *,
    .body-text ol + *,
    .body-text table + * {
      margin-top: 1rem;
    }
    
    .body-text p.r-paragraph-spacing-0 + *,
    .body-text ul.r-paragraph-spacing-0 + *,
    .body-text ol.r-paragraph-spacing-0 + *,
    .body-text table.r-paragraph-spacing-0 + * {
      margin-top: 0;
    }
    
    .body-text p.r-paragraph-spacing-1 + *,
    .body-text ul.r-paragraph-spacing-1 + *,
    .body-text ol.r-paragraph-spacing-1 + *,
    .body-text table.r-paragraph-spacing-1 + * {
      margin-top: 1rem;
    }
    
    .body-text p.r-paragraph-spacing-1-5 + *,
    .body-text ul.r-paragraph-spacing-1-5 + *,
    .body-text ol.r-paragraph-spacing-1-5 + *,
    .body-text table.r-paragraph-spacing-1-5 + * {
      margin-top: 1.5rem;
    }
    
    .body-text p.r-paragraph-spacing-2 + *,
    .body-text ul.r-paragraph-spacing-2 + *,
    .body-text ol.r-paragraph-spacing-2 + *,
    .body-text table.r-paragraph-spacing-2 + * {
      margin-top: 2rem;
    }
    
    .body-text p.r-paragraph-spacing-2-5 + *,
    .body-text ul.r-paragraph-spacing-2-5 + *,
    .body-text ol.r-paragraph-spacing-2-5 + *,
    .body-text table.r-paragraph-spacing-2-5 + * {
      margin-top: 2.5rem;
    }
    
    .body-text p.r-paragraph-spacing-3 + *,
    .body-text ul.r-paragraph-spacing-3 + *,
    .body-text ol.r-paragraph-spacing-3 + *,
    .body-text table.r-paragraph-spacing-3 + * {
      margin-top: 3rem;
    }
    
    ul > li {
      list-style-position: outside;
      list-style-type: disk;
    }

    /* for nested list like
      1. a
        1.1. b
        1.2. c
          1.2.1. e
    */
    ol {
        counter-reset: item;
    }
    ol > li {
      display: block;
    }
    ol > li:before {
      content: counters(item, '.') '.\00a0';
      counter-increment: item;
      float: left;
    }
    
    /* reset margin-top of ol and ul if it's descendant of li (for nested list)  */
    ul > li > ul,
    ol > li > ol,
    ul > li > ol,
    ol > li > ul {
      margin-top: 0 !important;
    }
    
    .body-text .r-align-left {
      text-align: left;
    }
    
    .body-text .r-align-center {
      text-align: center;
    }
    
    .body-text .r-align-right {
      text-align: right;
    }
    
    .body-text .r-align-justify {
      text-align: justify;
    }
</style>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Properties marked RazorInject are filled from the service container when the page is
        /// activated, before ExecuteAsync runs. Until then they hold null despite the default!
        /// initializer, and the private setter leaves assignment to that activation step. This page
        /// reads none of them.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        /// <summary>
        /// URL helper supplied by activation; not read by this page.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;
        /// <summary>
        /// View component helper supplied by activation; not read here.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;
        /// <summary>
        /// JSON helper supplied by activation; not read here.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; } = default!;
        /// <summary>
        /// HTML helper typed to the dynamic model; this page writes only a literal, so it is
        /// unused.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
