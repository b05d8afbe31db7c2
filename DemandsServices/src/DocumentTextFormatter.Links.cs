namespace Demands.Services
{
    public partial class DocumentTextFormatter
    {
        /// <summary>
        /// Unwraps document links stored inside a text, so that it holds bare numbers again and
        /// <see cref="FormatLinkedDocuments"/> can link them afresh without nesting links.
        /// </summary>
        public string RemoveLinkedDocuments(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            return RemoveFormatLinkedDocuments(text);
        }
    }
}
