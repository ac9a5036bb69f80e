/*
 * Converts ClassType values to and from strings in two spellings: short upper-case codes from Name
 * ("PID", "P3D", "ORTHO") and longer forms from P3dName ("PnId", "Piping", "Ortho"). FromName
 * accepts both spellings. It first tries the long forms with exact case, then upper-cases the
 * input and compares it with the codes. Blank input gives None, and any other unmatched text
 * throws, as do enum values outside the four known ones in Name and P3dName.
 */
using System;

namespace FenroNor.ElriTor.Enums
{
  public static class ClassTypeExtension
  {
    private const string UnknownPropertyErrorFormat = "Unknown class type {0}";

    private const string ClassType_None = "None";
    private const string ClassType_PID = "PID";
    private const string ClassType_P3D = "P3D";
    private const string ClassType_ORTHO = "ORTHO";
    /// <summary>
    /// The upper-case form lets "None", "none" and "NONE" all map to None after ToUpper.
    /// </summary>
    private const string ClassType_None_Check = "NONE";

    public static string Name(this ClassType property)
    {
      switch (property)
      {
        case ClassType.None:
          return ClassType_None;
        case ClassType.PID:
          return ClassType_PID;
        case ClassType.P3D:
          return ClassType_P3D;
        case ClassType.ORTHO:
          return ClassType_ORTHO;
        default:
          throw new Exception(string.Format(UnknownPropertyErrorFormat, property));
      }
    }

    public static ClassType FromName(string name)
    {
      var ct = ClassType.None;

      // Null, empty or whitespace-only input returns None without throwing.
      if (!string.IsNullOrWhiteSpace(name))
      {
        switch (name)
        {
          case ClassType_None_Check:
            ct = ClassType.None;
            break;

          // The long forms match only with exact case. For example, "piping" upper-cases to
          // "PIPING", which is not a code, so it throws.
          case "PnId":
            ct = ClassType.PID;
            break;

          case "Piping":
            ct = ClassType.P3D;
            break;


          case "Ortho":
            ct = ClassType.ORTHO;
            break;

          default:
            // Examples: "p3d" becomes "P3D" and maps to P3D; "Ortho" was already matched above;
            // "ortho" becomes "ORTHO" and maps to ORTHO.
            switch (name.ToUpper())
            {
              case ClassType_None_Check:
                ct = ClassType.None;
                break;

              case ClassType_PID:
                ct = ClassType.PID;
                break;

              case ClassType_P3D:
                ct = ClassType.P3D;
                break;


              case ClassType_ORTHO:
                ct = ClassType.ORTHO;
                break;

              default:
                throw new Exception(string.Format(UnknownPropertyErrorFormat, name));
            }
            break;
        }

      }
      return ct;
    }

    public static string P3dName(ClassType property)
    {
      switch (property)
      {
        case ClassType.None:
          return ClassType_None;
        case ClassType.PID:
          return "PnId";
        case ClassType.P3D:
          return "Piping";
        case ClassType.ORTHO:
          return "Ortho";
        default:
          throw new Exception(string.Format(UnknownPropertyErrorFormat, property));
      }
    }
  }
}
