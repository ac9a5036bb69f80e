/*
 * Outcomes of a placing run: success, fail or cancel. Also the four directions a Side can name.
 */
namespace FenroNor.PlantSpecDriven
{
   internal enum PlacingStatus
   {
      Success,
      Fail,
      Cancel,
   }

   internal enum Side
   {
      Left,
      Right,
      Up,
      Down,
   }
}
