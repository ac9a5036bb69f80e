/*
 * Shows the name and folder of the controller's current project under a localized caption. It
 * keeps no state of its own: UpdateView reads GeneralController.CurrentProject each time it runs,
 * which is at construction, on activation, and from the controller's project and clean-up
 * handlers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantToolResources.Resources;
using DevExpress.XtraEditors;

namespace FenroNor.PlantDataManagerPlugin.General
{
    /// <summary>
    /// The general page of the palette set: names the project the data manager works on.
    /// </summary>
    internal class GeneralView : XtraUserControl, IGeneralView
    {
        private readonly GeneralController _controller;
        private readonly LabelControl _labelProjectCaption;
        private readonly LabelControl _labelProject;

        public GeneralView(GeneralController controller)
        {
            _controller = controller;

            // Removing before adding keeps this handler subscribed only once.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            _labelProjectCaption = new LabelControl { Dock = DockStyle.Top, AutoSize = true };
            _labelProject = new LabelControl { Dock = DockStyle.Top, AutoSize = true };
            // Docked controls are laid out last added first, so the caption sits above the project
            // text.
            Controls.Add(_labelProject);
            Controls.Add(_labelProjectCaption);

            Localize();
            // Fills the project text at once, from the project that was current when the
            // controller was built.
            UpdateView();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsActive
        {
            set
            {
                // Only activation rereads the project; setting false leaves the text as it is.
                if (value)
                {
                    UpdateView();
                }
            }
        }

        /// <summary>The project's name and folder, or nothing while no project is open.</summary>
        public void UpdateView()
        {
            var project = _controller.CurrentProject;
            // Name and folder go on two lines; the text is empty while no project is open, while
            // one closes, or after CleanUp, when the controller sets CurrentProject to null.
            _labelProject.Text = project == null ? string.Empty : project.Name + Environment.NewLine + project.ProjectFolder;
        }

        public void Localize()
        {
            _labelProjectCaption.Text = PlantToolsResources.ProjectName;
        }

        /// <summary>The skin follows the host's colour scheme, as on the other pages.</summary>
        public void UpdateColors()
        {
            var colorScheme = AcadColorSchemeUtils.GetAutocadColorScheme();
            var colors = new PaletteColors(colorScheme);

            LookAndFeel.SkinName = colorScheme.GetSkinName();
            // Needed so the skin name above is used instead of the default look.
            LookAndFeel.UseDefaultLookAndFeel = false;

            BackColor = colors.BackColor;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }
    }
}
