/*
 * Base for the V1 selection-list settings: subclasses supply GetSLValues, their own IsValid and a
 * copy into the matching type of the parent namespace, while this class reads and writes XML by
 * reflection. WriteXml emits a type attribute plus one element per public property not marked
 * XmlIgnore, named after the property, and ReadXml matches child element names back to properties
 * by that name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Reflection;


namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings.V1
{
  public abstract class ASLSettings : IXmlSerializable {

    public abstract List<SLValue> GetSLValues();

    public abstract FenroNor.PlantProjectConfig.Configs.SelectionListSettings.ASLSettings CloneAs(bool makeSaveCopy = false);
    public abstract void AssignAs(FenroNor.PlantProjectConfig.Configs.SelectionListSettings.ASLSettings clone, bool makeSaveCopy = false);

    /// <summary>
    /// Returns false unless overridden, so a subclass without its own rule is never valid.
    /// </summary>
    public virtual bool IsValid() {
      return false;
    }

    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      reader.MoveToContent();
      int depth = reader.Depth;
      if (reader.IsEmptyElement)
      {
        reader.Read();
        return;
      }
      while (reader.Read())
      {
        // Stops at the closing tag at the starting depth, which is the element's own end; end tags
        // of deeper children are passed over.
        if (reader.MoveToContent() == XmlNodeType.EndElement && reader.Depth == depth)
        {
          reader.Read();
          break;
        }
        if (reader.IsStartElement() && (!reader.IsEmptyElement))
        {
          PropertyInfo info = this.GetType().GetProperty(reader.Name);
          if (info != null)
          {
            reader.Read();
            // Text is converted by enum name, or otherwise by Convert.ChangeType with the
            // invariant culture, so "1.5" reads back as 1.5 on any locale; empty elements never
            // reach here and leave the property unchanged.
            if (reader.HasValue)
            {
              object parameter = reader.ReadContentAsObject();
              if (info.PropertyType.IsEnum)
                parameter = Enum.Parse(info.PropertyType, parameter.ToString());
              else
                parameter = Convert.ChangeType(parameter, info.PropertyType, System.Globalization.CultureInfo.InvariantCulture);

              info.SetValue(this, parameter);
            }
          }
          else
            reader.Read();
        }
      }
    }

    public void WriteXml(XmlWriter writer)
    {
      writer.WriteAttributeString("type", this.GetType().Name);
      foreach (PropertyInfo info in this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
      {
        if (info.GetCustomAttributes(typeof(XmlIgnoreAttribute), true).Length == 0)
        {
          object value = info.GetValue(this);
          if (value == null)
            continue;
          XmlSerializer serializer = new XmlSerializer(value.GetType(), new XmlRootAttribute(info.Name));
          serializer.Serialize(writer, value);
        }
      }
    }
  }
}
