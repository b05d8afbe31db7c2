using Demands.Core.Model.Documents;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Links an answer document (the command's document) with the request it answers.</summary>
public class SetRequestDocumentCommand : DocumentCommand
{
    public Document Request { get; set; }
}
