/*
 * Builds a plug-in's panels on the host ribbon from a tree of MenuMacro descriptions, switches
 * their items on and off, and passes the host's workspace changes on to subscribers. RibbonInit
 * walks the tree from panel to row to item, and row panels go back into AddRows for their own
 * rows. Texts and images come from the resources by the element's key, and the description's own
 * values are used when the resources have none. RibbonInit also stores the control in a static
 * field that SetEnabled reads, so RibbonEnable and RibbonDisable do nothing before RibbonInit has
 * run with a control. The workspace events hook the host's events on their first subscription.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Windows;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.AcPlant.AcadRibbon
{
    /// <summary>
    /// Base of the plug-ins' ribbons: builds a plug-in's panels on its tab of the host's ribbon from
    /// its <see cref="MenuMacroRibbonTab"/> description, and switches them on and off. Plug-ins that
    /// name the same tab share it, each with its own panels.
    /// </summary>
    public class AcadRibbon
    {
        /// <summary>
        /// The name is both the system variable that holds the current workspace and a command that
        /// sets it, and both handlers compare against it ignoring case.
        /// </summary>
        private const string WorkspaceVariable = "WSCURRENT";

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Static, so it is shared by every plug-in ribbon derived from this class, and it holds
        /// the control last passed to RibbonInit.
        /// </summary>
        private static RibbonControl _ribbonControl;
        private static EventHandler _workspaceAboutToChange;
        private static EventHandler _workspaceChanged;
        /// <summary>
        /// Set by Listen on its first run, so the host events are hooked only once, however many
        /// handlers subscribe to either event.
        /// </summary>
        private static bool _listening;

        /// <summary>Raised when a command that switches the host's workspace starts (the host then rebuilds its ribbon).</summary>
        public static event EventHandler WorkspaceAboutToChange
        {
            add
            {
                _workspaceAboutToChange += value;
                // Any subscription makes sure the host events are hooked, and removing a handler
                // leaves them hooked.
                Listen();
            }
            remove => _workspaceAboutToChange -= value;
        }

        /// <summary>Raised when the host's workspace has changed.</summary>
        public static event EventHandler WorkspaceChanged
        {
            add
            {
                _workspaceChanged += value;
                Listen();
            }
            remove => _workspaceChanged -= value;
        }

        /// <summary>
        /// Puts the panels of <paramref name="tab"/> on the ribbon: the tab is found by its id (or
        /// added), a panel of the same id is replaced. Texts, tool tips and images come from
        /// <paramref name="resources"/> by each element's resource key, else from the description.
        /// </summary>
        protected static void RibbonInit(RibbonControl ribbonControl, MenuMacroRibbonTab tab, ResourceManager resources, CultureInfo culture)
        {
            // With no control or no description nothing is built, and the stored control stays as
            // it was.
            if (ribbonControl == null || tab == null)
            {
                return;
            }

            _ribbonControl = ribbonControl;
            // When another plug-in has already added a tab with this id, that tab is reused, and
            // this description's title, key tip and visibility are not applied to it.
            RibbonTab ribbonTab = ribbonControl.FindTab(tab.Id);
            if (ribbonTab == null)
            {
                ribbonTab = new RibbonTab
                {
                    Id = tab.Id,
                    Title = GetString(resources, culture, tab.ResourceKey, "_Name") ?? tab.Title,
                    KeyTip = tab.KeyTip,
                    IsVisible = tab.Visible
                };
                ribbonControl.Tabs.Add(ribbonTab);
            }

            // Only panel elements of the tab are built, and any other element type in the tab's
            // items is skipped.
            foreach (MenuMacroRibbonPanel panel in tab.Items.OfType<MenuMacroRibbonPanel>())
            {
                var source = new RibbonPanelSource
                {
                    Id = panel.Id,
                    Title = GetString(resources, culture, panel.ResourceKey, "_Name") ?? panel.Title
                };
                AddRows(source.Items, panel.Items, resources, culture);

                var ribbonPanel = new RibbonPanel { Source = source, IsVisible = panel.Visible };
                // A panel with the same id is replaced at its own index, so it keeps its place,
                // and building again after a workspace change does not add it twice.
                RibbonPanel existing = ribbonTab.FindPanel(panel.Id);
                if (existing != null)
                {
                    ribbonTab.Panels[ribbonTab.Panels.IndexOf(existing)] = ribbonPanel;
                }
                else
                {
                    ribbonTab.Panels.Add(ribbonPanel);
                }
            }

            // The log lists the ids of all the tab's items, not only its panels.
            Log.Debug($"[RibbonInit] <{tab.Id}>: {string.Join(", ", tab.Items.Select(i => i.Id))}");
        }

        /// <summary>Enables the items of the listed panels, except those whose resource key is in <paramref name="excludedKeys"/>.</summary>
        protected static void RibbonEnable(List<string> excludedKeys, List<string> panelIds) => SetEnabled(true, excludedKeys, panelIds);

        /// <summary>Disables the items of the listed panels, except those whose resource key is in <paramref name="excludedKeys"/>.</summary>
        protected static void RibbonDisable(List<string> excludedKeys, List<string> panelIds) => SetEnabled(false, excludedKeys, panelIds);

        private static void SetEnabled(bool enabled, List<string> excludedKeys, List<string> panelIds)
        {
            // Before RibbonInit has stored a control, or with no panel list, nothing changes.
            if (_ribbonControl == null || panelIds == null)
            {
                return;
            }

            // Panels are matched by their source id across every tab of the ribbon, not just the
            // plug-in's own tab.
            foreach (RibbonPanel panel in _ribbonControl.Tabs.SelectMany(t => t.Panels).Where(p => panelIds.Contains(p.Source?.Id)))
            {
                foreach (RibbonItem item in AllItems(panel.Source.Items))
                {
                    // Only items built from a description carry it in Tag, which covers buttons
                    // and row panels; row breaks have no key and are always switched. With
                    // excludedKeys {"Import"}, a button keyed "Import" keeps its state while one
                    // keyed "Export" is switched.
                    string key = (item.Tag as MenuMacro)?.ResourceKey;
                    if (excludedKeys == null || key == null || !excludedKeys.Contains(key))
                    {
                        item.IsEnabled = enabled;
                    }
                }
            }
        }

        /// <summary>Sets the checked state of the toggle button <paramref name="itemId"/> of the tab's panels.</summary>
        protected static void SetToggledState(RibbonControl ribbonControl, MenuMacroRibbonTab tab, string itemId, bool isChecked)
        {
            // Every item with this id in the tab's panels is matched, including items nested in
            // row panels, and items that are not toggle buttons are ignored.
            foreach (RibbonItem item in TabItems(ribbonControl, tab).Where(i => i.Id == itemId))
            {
                if (item is RibbonToggleButton toggle)
                {
                    toggle.IsChecked = isChecked;
                }
            }
        }

        /// <summary>Enables or disables the item <paramref name="itemId"/> of the tab's panels.</summary>
        protected static void SetEnabledState(RibbonControl ribbonControl, MenuMacroRibbonTab tab, string itemId, bool isEnabled)
        {
            foreach (RibbonItem item in TabItems(ribbonControl, tab).Where(i => i.Id == itemId))
            {
                item.IsEnabled = isEnabled;
            }
        }

        private static IEnumerable<RibbonItem> TabItems(RibbonControl ribbonControl, MenuMacroRibbonTab tab)
        {
            RibbonTab ribbonTab = ribbonControl == null || tab == null ? null : ribbonControl.FindTab(tab.Id);
            return ribbonTab == null ? Enumerable.Empty<RibbonItem>() : ribbonTab.Panels.Where(p => p.Source != null).SelectMany(p => AllItems(p.Source.Items));
        }

        /// <summary>
        /// Goes depth-first, yielding each row panel before its own items and recursing into nested
        /// row panels.
        /// </summary>
        private static IEnumerable<RibbonItem> AllItems(IEnumerable<RibbonItem> items)
        {
            foreach (RibbonItem item in items)
            {
                yield return item;
                if (item is RibbonRowPanel rowPanel)
                {
                    foreach (RibbonItem inner in AllItems(rowPanel.Items))
                    {
                        yield return inner;
                    }
                }
            }
        }

        /// <summary>Each row's items, then a row break that ends the row.</summary>
        private static void AddRows(List<RibbonItem> target, IEnumerable<MenuMacro> rows, ResourceManager resources, CultureInfo culture)
        {
            // Only row elements are read. Each row ends with a break, and a row with no buildable
            // items still adds its break.
            foreach (MenuMacroRibbonRow row in rows.OfType<MenuMacroRibbonRow>())
            {
                foreach (MenuMacro macro in row.Items)
                {
                    RibbonItem item = CreateItem(macro, resources, culture);
                    if (item != null)
                    {
                        target.Add(item);
                    }
                }

                target.Add(new RibbonRowBreak { Id = row.Id, IsVisible = row.Visible });
            }
        }

        private static RibbonItem CreateItem(MenuMacro macro, ResourceManager resources, CultureInfo culture)
        {
            // A toggle button description is also a button description, so the button case takes
            // it and then tells the two apart. Any other type returns null, and AddRows leaves it
            // out.
            switch (macro)
            {
                case MenuMacroRibbonRowPanel rowPanel:
                    var panel = new RibbonRowPanel
                    {
                        Id = rowPanel.Id,
                        IsCollapsible = rowPanel.ResizeStyle == RibbonRowPanelResizeStyle.AllowCollapse,
                        Width = rowPanel.Width,
                        IsEnabled = rowPanel.Enabled,
                        IsVisible = rowPanel.Visible,
                        Tag = rowPanel
                    };
                    AddRows(panel.Items, rowPanel.Items, resources, culture);
                    return panel;
                case MenuMacroRibbonButton button:
                    RibbonButton ribbonButton = button is MenuMacroRibbonToggleButton toggle
                        ? new RibbonToggleButton { IsChecked = toggle.IsChecked, IsEnabled = toggle.IsEnabled }
                        : new RibbonButton();
                    ribbonButton.Id = button.Id;
                    ribbonButton.Text = GetString(resources, culture, button.ResourceKey, "_Name") ?? button.Text;
                    ribbonButton.Description = GetString(resources, culture, button.ResourceKey, "_Description") ?? button.ToolTip;
                    // The tool tip shows the same text as the description.
                    ribbonButton.ToolTip = ribbonButton.Description;
                    ribbonButton.KeyTip = button.KeyTip;
                    ribbonButton.IsVisible = button.Visible;
                    // LargeWithText gives a large item, while Default, SmallWithText and
                    // SmallWithoutText give a standard one. Only SmallWithoutText hides the text.
                    ribbonButton.Size = button.Style == RibbonButtonStyle.LargeWithText ? RibbonItemSize.Large : RibbonItemSize.Standard;
                    ribbonButton.ShowText = button.Style != RibbonButtonStyle.SmallWithoutText;
                    // With the key "Import", the images are read from "Import16" and "Import32",
                    // and on a dark theme from "Import16Dark" and "Import32Dark" first.
                    ribbonButton.Image = GetImage(resources, culture, button.ResourceKey, "16");
                    ribbonButton.LargeImage = GetImage(resources, culture, button.ResourceKey, "32");
                    // The host runs the macro: the command and an escape-ending space.
                    ribbonButton.CommandParameter = button.Command + " ";
                    // The description is kept in Tag so that SetEnabled can read its resource key.
                    ribbonButton.Tag = button;
                    return ribbonButton;
                default:
                    return null;
            }
        }

        private static string GetString(ResourceManager resources, CultureInfo culture, string key, string suffix)
        {
            // Returns null when there are no resources, no key, or no such string, and the callers
            // then fall back to the description's values.
            return resources == null || string.IsNullOrEmpty(key) ? null : resources.GetString(key + suffix, culture);
        }

        /// <summary>The image of the size, in its dark-theme version when the host's theme is dark and the resources have one.</summary>
        private static object GetImage(ResourceManager resources, CultureInfo culture, string key, string size)
        {
            if (resources == null || string.IsNullOrEmpty(key))
            {
                return null;
            }

            // The host's color scheme is read each time an image is fetched, so the images match
            // the theme at build time.
            bool dark = AcadColorSchemeUtils.GetAutocadColorScheme() == ColorScheme.Dark;
            // On a dark theme without a dark version, the plain image is used. On a light theme
            // the dark lookup is skipped.
            return (dark ? resources.GetObject(key + size + "Dark", culture) : null) ?? resources.GetObject(key + size, culture);
        }

        private static void Listen()
        {
            if (_listening)
            {
                return;
            }

            _listening = true;
            // This reports the change after the variable has been set. The handler is never
            // removed.
            Application.SystemVariableChanged += (sender, e) =>
            {
                if (string.Equals(e.Name, WorkspaceVariable, StringComparison.OrdinalIgnoreCase))
                {
                    _workspaceChanged?.Invoke(null, EventArgs.Empty);
                }
            };
            // Documents already open are hooked here, and documents opened later are hooked by the
            // DocumentCreated handler.
            foreach (Document document in Application.DocumentManager)
            {
                document.CommandWillStart += OnCommandWillStart;
            }

            Application.DocumentManager.DocumentCreated += (sender, e) => e.Document.CommandWillStart += OnCommandWillStart;
        }

        private static void OnCommandWillStart(object sender, CommandEventArgs e)
        {
            // Either command announces the change before the variable is set, so subscribers hear
            // about it before WorkspaceChanged.
            if (string.Equals(e.GlobalCommandName, WorkspaceVariable, StringComparison.OrdinalIgnoreCase)
                || string.Equals(e.GlobalCommandName, "WORKSPACE", StringComparison.OrdinalIgnoreCase))
            {
                _workspaceAboutToChange?.Invoke(null, EventArgs.Empty);
            }
        }
    }
}
