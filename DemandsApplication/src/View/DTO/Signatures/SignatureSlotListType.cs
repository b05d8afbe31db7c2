namespace Demands.Application.View.DTO.Signatures;

/// <summary>The signature slot lists of a document the client can ask for.</summary>
public enum SignatureSlotListType
{
	Approvement,
	Preapprovement,
	Acquaintance,
	PersonalAcquaintance,
	Implementation,
	OriginalIssue,
	Empowerment
}
