using FenroNor.PlantSyncCommon;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// Base editor panel for a sync configuration; subclasses override SetCurrentConfiguration to
    /// show their settings.
    /// </summary>
    public class SyncConfigEditorBase : DevExpress.XtraEditors.XtraUserControl
    {
        private IContainer components;

        public SyncConfigEditorBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Empty by default, so the base panel shows nothing.
        /// </summary>
        public virtual void SetCurrentConfiguration(SyncConfigurationBase configuration)
        {

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region -- Private Methods --

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SyncConfigEditorBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SyncConfigEditorBase";
            this.Size = new System.Drawing.Size(254, 220);
            this.ResumeLayout(false);

        }

        #endregion -- Private Methods --
    }
}
