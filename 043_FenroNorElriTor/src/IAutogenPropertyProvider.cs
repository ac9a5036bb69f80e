/*
 * Reads and writes autogen counters per property name, either project-wide or for a drawing guid.
 * The getters return a bool and supply the last used value, increment or next value through out
 * parameters.
 */
namespace FenroNor.ElriTor
{
  public interface IAutogenPropertyProvider
  {
    bool GetProjectAutogenPropertyValue(string propName, out int lastUsed, out int increment);

    bool GetProjectAutogenNextValue(string propName, out int nextValue);

    void SetProjectAutogenPropertyValue(string propName, int lastUsed);

    bool GetDrawingAutogenPropertyValue(string dwgGuid, string propName, out int lastUsed, out int increment);

    bool GetDrawingAutogenNextValue(string dwgGuid, string propName, out int nextValue);

    void SetDrawingAutogenPropertyValue(string dwgGuid, string propName, int lastUsed);
  }
}
