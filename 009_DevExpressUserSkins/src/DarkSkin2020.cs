/*
 * Supplies a two-string array: the name DarkSkin2020 and its lowercase form ending in a period.
 */
namespace DevExpress.UserSkins
{
    public class DarkSkin2020
    {
        public DarkSkin2020()
        {
        }

        public string[] SkinInfo1
        {
            get
            {
                // Each read builds a new array, so caller edits don't affect later reads.
                string[] skinInfo = new string[2];
                skinInfo[0] = "DarkSkin2020";
                skinInfo[1] = "darkskin2020.";
                return skinInfo;
            }
        }
    }
}
