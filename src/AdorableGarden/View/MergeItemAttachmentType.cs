/*
 * Kinds of attachment a merge item can show; None means no attachment.
 */
namespace Miraren.AdorableGarden.View;

public enum MergeItemAttachmentType
{
	None,
	FinalTierMax,
	Generator,
	CdTimer,
	LockVisible,
	Lock,
	Bubble,
	Evolve,
	Claimable,
	FinalTierStar,
}
