/*
 * Lists two modes, Multiple and Replace, for how a buff is added.
 */
namespace Miraren.AdorableGarden.Buff;

public enum BuffAddProperty
{
	Multiple,
	Replace,
}
