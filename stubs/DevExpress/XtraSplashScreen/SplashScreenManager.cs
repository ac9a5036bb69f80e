// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraSplashScreen
{
    /// <summary>Shows a splash or wait form as a plain modeless form on the calling thread.</summary>
    public class SplashScreenManager : Component
    {
        private static SplashScreenManager _default;
        private readonly Form _parent;
        private readonly Type _formType;
        private Form _form;

        public SplashScreenManager() { }
        /// <summary>The skin the splash screens are drawn with.</summary>
        public static string SkinName { get; set; }
        public SplashScreenManager(IContainer container) { container?.Add(this); }
        /// <summary>
        /// The fade flags are ignored, so the form appears and disappears at once; DevExpress fades
        /// it in and out when they are set.
        /// </summary>
        public SplashScreenManager(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut) { _parent = parentForm; _formType = splashFormType; }
        public SplashScreenManager(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut, bool allowGlowEffect) : this(parentForm, splashFormType, useFadeIn, useFadeOut) { }
        public SplashScreenManager(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut, Type typeOfParentForm) : this(parentForm, splashFormType, useFadeIn, useFadeOut) { }

        /// <summary>The manager of the form shown through the static ShowForm.</summary>
        public static SplashScreenManager Default => _default;
        public static bool RegisterUserSkins(System.Reflection.Assembly asm) => true;

        public bool IsSplashFormVisible => _form != null && !_form.IsDisposed && _form.Visible;
        public Form SplashForm => _form;
        public string ActiveSplashFormTypeInfo => _formType?.FullName;
        public SplashFormStartPosition SplashFormStartPosition { get; set; }
        public Point SplashFormLocation { get; set; }
        public bool ClosingDelay { get; set; }

        public void ShowWaitForm()
        {
            if (IsSplashFormVisible) return;
            _form = (Form)Activator.CreateInstance(_formType ?? typeof(DemoWaitForm));
            if (_form is SplashScreen s) s.Manager = this;
            if (_parent != null && !_parent.IsDisposed && _parent.Visible) { _form.StartPosition = FormStartPosition.CenterParent; _form.Show(_parent); }
            else _form.Show();
            _form.Refresh();
        }
        public void CloseWaitForm() { if (_form != null && !_form.IsDisposed) _form.Close(); _form = null; }
        public void SetWaitFormCaption(string caption) { if (_form is WaitForm w) { w.SetCaption(caption); w.Refresh(); } }
        public void SetWaitFormDescription(string description) { if (_form is WaitForm w) { w.SetDescription(description); w.Refresh(); } }
        public void SendCommand(Enum cmd, object arg)
        {
            if (_form is WaitForm w) w.ProcessCommand(cmd, arg);
            else if (_form is SplashScreen s) s.ProcessCommand(cmd, arg);
            _form?.Refresh();
        }

        public static void ShowForm(Type type) => ShowForm(null, type, false, false, false);
        public static void ShowForm(Type type, bool useFadeIn, bool useFadeOut) => ShowForm(null, type, useFadeIn, useFadeOut);
        public static void ShowForm(Form parentForm, Type type) => ShowForm(parentForm, type, false, false, false);
        public static void ShowForm(Form parentForm, Type type, bool useFadeIn, bool useFadeOut) => ShowForm(parentForm, type, useFadeIn, useFadeOut, false);
        public static void ShowForm(Form parentForm, Type type, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened)
        {
            if (_default != null && _default.IsSplashFormVisible)
            {
                if (throwExceptionIfAlreadyOpened) throw new InvalidOperationException("Splash Form has already been opened.");
                return;
            }
            _default = new SplashScreenManager(parentForm, type, useFadeIn, useFadeOut);
            _default.ShowWaitForm();
        }
        /// <summary>
        /// The parent form state is ignored, so the parent stays usable, while in DevExpress the
        /// Locked state blocks input to the parent while the form is shown.
        /// </summary>
        public static void ShowForm(Form parentForm, Type type, bool useFadeIn, bool useFadeOut, ParentFormState parentFormState) => ShowForm(parentForm, type, useFadeIn, useFadeOut, false);
        /// <summary>Shown over the form that holds the control.</summary>
        public static void ShowForm(Control parentControl, Type type, bool useFadeIn, bool useFadeOut, ParentFormState parentFormState) => ShowForm(parentControl?.FindForm(), type, useFadeIn, useFadeOut, false);
        public static void ShowForm(Form parentForm, Type type, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened, ParentFormState parentFormState) => ShowForm(parentForm, type, useFadeIn, useFadeOut, throwExceptionIfAlreadyOpened);
        public static void ShowForm(Form parentForm, Type type, bool useFadeIn, bool useFadeOut, SplashFormStartPosition startPos, Point location, ParentFormState parentFormState) => ShowForm(parentForm, type, useFadeIn, useFadeOut, false);
        public static void ShowDefaultWaitForm() => ShowForm(null, typeof(DemoWaitForm), false, false, false);
        public static void ShowDefaultWaitForm(string caption, string description) { ShowDefaultWaitForm(); _default.SetWaitFormCaption(caption); _default.SetWaitFormDescription(description); }
        public static void CloseForm() => CloseForm(false);
        public static void CloseForm(bool throwExceptionIfAlreadyClosed)
        {
            if (_default == null || !_default.IsSplashFormVisible) { if (throwExceptionIfAlreadyClosed) throw new InvalidOperationException("Splash Form has already been closed."); return; }
            _default.CloseWaitForm();
        }
        /// <summary>
        /// The closing delay and the parent form are ignored, and the form closes at once.
        /// </summary>
        public static void CloseForm(bool throwExceptionIfAlreadyClosed, int closingDelay, Form parentForm) => CloseForm(throwExceptionIfAlreadyClosed);
        /// <summary>
        /// Nothing is waited for, because the form runs on the calling thread and not on a separate
        /// splash thread as in DevExpress.
        /// </summary>
        public static void CloseForm(bool throwExceptionIfAlreadyClosed, bool waitForSplashFormClose) => CloseForm(throwExceptionIfAlreadyClosed);

        protected override void Dispose(bool disposing) { if (disposing) CloseWaitForm(); base.Dispose(disposing); }
    }
}
