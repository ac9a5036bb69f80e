// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.Utils.Animation
{
    /// <summary>The push animation between two layouts; the stand-in switches layouts without animating.</summary>
    public class PushTransition
    {
        public System.TimeSpan Duration { get; set; }
    }
}
