/*
 * Enumerates languages; None is first, so default(Language) and value 0 mean None.
 */
namespace FenroNor.PlantToolResources;

public enum Language
{
	None,
	English,
	German,
	French,
	Italian,
	Spanish,
	Polish,
	Hungarian,
	Czech,
	Rusian,
	BrazilianPortuguese,
	ChineseSimplified,
	ChineseTraditional,
	Korean,
	Japanese
}
