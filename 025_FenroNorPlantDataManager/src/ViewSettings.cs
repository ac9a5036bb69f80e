using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FenroNor.PlantDataManager
{
  /// <summary>
  /// Per-node settings of one named view, for XmlSerializer: Name and ProjectPart are attributes,
  /// and each node entry is a repeated element.
  /// </summary>
  public class ViewSettings
  {
    private string m_name;
    [XmlAttribute]
    public string Name
    {
      get { return m_name; }
      set { m_name = value; }
    }

    /// <summary>
    /// Kept when the XML omits the attribute, because XmlSerializer only sets the attributes it
    /// finds.
    /// </summary>
    private string m_projectPart = "PnId";
    [XmlAttribute]
    public string ProjectPart
    {
      get { return m_projectPart; }
      set { m_projectPart = value; }
    }

    private List<ViewNodeSettings> m_viewNodesSettings = new List<ViewNodeSettings>();
    [XmlElement]
    public List<ViewNodeSettings> ViewNodesSettings { 
      get { return m_viewNodesSettings; }
      set { m_viewNodesSettings = value; }
    }

    [XmlIgnore]
    public bool HasNodeSettings
    {
      get { return m_viewNodesSettings != null && m_viewNodesSettings.Count > 0; }

    }

    /// <summary>
    /// Replaces the first entry with the same Name, or adds one; either way the new entry ends up
    /// last in the list.
    /// </summary>
    public void SetAddNodeSettings(ViewNodeSettings viewNodeSettings)
    {
      foreach (ViewNodeSettings nodeSettings in m_viewNodesSettings)
      {
        if (nodeSettings.Name == viewNodeSettings.Name)
        {
          m_viewNodesSettings.Remove(nodeSettings);
          // Leaving the loop right after Remove stops the enumerator from going on over a changed
          // list.
          break;
        }
      }

      m_viewNodesSettings.Add(viewNodeSettings);

    }

    /// <summary>
    /// Names are compared with ordinal equality; the first match wins.
    /// </summary>
    public ViewNodeSettings GetNodeSettings(string viewNodeName)
    {
      if (m_viewNodesSettings == null)
        return null;

      foreach (ViewNodeSettings viewNodeSettings in m_viewNodesSettings)
      {
        if (viewNodeSettings.Name == viewNodeName)
          return viewNodeSettings;
      }

      return null;
    }

    public void RemoveViewNodeSettings(string viewNodeName)
    {
      ViewNodeSettings viewNodeSettings = GetNodeSettings(viewNodeName);
      if (viewNodeSettings != null)
        m_viewNodesSettings.Remove(viewNodeSettings);
    }

    public void RemoveViewNodesSettingsUnderPath(string nodePath)
    {
      List<ViewNodeSettings> removeNodes = new List<ViewNodeSettings>();
      foreach (ViewNodeSettings nodeSettings in m_viewNodesSettings)
      {
        // The trailing backslash keeps siblings such as "A\\BC" out when nodePath is "A\\B", and
        // it also leaves the node at nodePath itself in place.
        if (!string.IsNullOrEmpty(nodeSettings.Path) && nodeSettings.Path.StartsWith(nodePath + "\\", StringComparison.Ordinal))
          removeNodes.Add(nodeSettings);
      }

      // Entries are removed in a second pass because changing the list while enumerating it would
      // throw.
      foreach (ViewNodeSettings nodeSettings in removeNodes)
        m_viewNodesSettings.Remove(nodeSettings);
    }
  }

}
