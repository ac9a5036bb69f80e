/*
 * Maps German to 407 and every other language to 409.
 */
namespace FenroNor.PlantToolResources
{
    public static class LanguageHelper
    {
        public static int GetLanguageCultureId(Language lang)
        {
            return lang == Language.German ? 407 : 409;
        }
    }
}
