/*
 * Three kinds of filter that can be applied to house decor.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View;

public enum HouseDecorFilterType
{
	Required,
	HouseDecorSubType,
	HouseDecorTag
}
