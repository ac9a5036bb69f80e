using System.Collections.Specialized;
using Microsoft.Win32;
using FenroNor.PlantToolsCommon;

namespace FenroNor.Swp
{
    /// <summary>
    /// The most recently used project files of a Plant product and host version, kept in the
    /// current user's registry (HKCU\Software\FenroNor\PlantTools\MRUProjects\&lt;version&gt;\&lt;type&gt;,
    /// one value a project, read in name order).
    /// </summary>
    public static class MruProjectUtil
    {
        private const string MruKey = @"Software\FenroNor\PlantTools\MRUProjects";

        public static StringCollection MostRecentlyUsedProjects(AutoCADVersion version, PlantType plantType)
        {
            var projects = new StringCollection();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(MruKey + "\\" + version + "\\" + plantType))
            {
                if (key == null)
                    return projects;

                string[] names = key.GetValueNames();
                System.Array.Sort(names, System.StringComparer.OrdinalIgnoreCase);
                foreach (string name in names)
                {
                    if (key.GetValue(name) is string project && !string.IsNullOrEmpty(project) && !projects.Contains(project))
                        projects.Add(project);
                }
            }

            return projects;
        }
        /// <summary>The most recently used project files of an application (e.g. the report program) and host version.</summary>
        public static StringCollection MostRecentlyUsedProjects(string application, AutoCADVersion version)
        {
            var projects = new StringCollection();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(MruKey + "\\" + version + "\\" + application))
            {
                if (key == null)
                    return projects;

                string[] names = key.GetValueNames();
                System.Array.Sort(names, System.StringComparer.OrdinalIgnoreCase);
                foreach (string name in names)
                {
                    if (key.GetValue(name) is string project && !string.IsNullOrEmpty(project) && !projects.Contains(project))
                        projects.Add(project);
                }
            }

            return projects;
        }

        /// <summary>Replaces the most recently used project files of an application and host version, in their order.</summary>
        public static void SaveMostRecentlyUsedProjects(string application, AutoCADVersion version, StringCollection projects)
        {
            string path = MruKey + "\\" + version + "\\" + application;
            Registry.CurrentUser.DeleteSubKeyTree(path, false);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
            {
                for (int i = 0; projects != null && i < projects.Count; i++)
                {
                    key.SetValue(i.ToString("D3"), projects[i]);
                }
            }
        }
    }
}
