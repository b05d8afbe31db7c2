namespace Demands.Application;

/// <summary>
/// Describes the form controls the web client shows to edit one kind of document type
/// configuration (the configuration view type given by Type).
/// </summary>
public interface IDocumentTypeConfigurationControlFactory
{
	/// <summary>The configuration view type (a BaseDocumentTypeConfigurationViewDTO) the controls edit.</summary>
	Type Type { get; }

	/// <summary>The control descriptions sent to the client with the save command draft.</summary>
	object GetControls();
}
