using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantSpecDriven;
using FenroNor.Tests.Part017;
using Xunit;

namespace FenroNor.Tests.Part036
{
    [Collection("PlantApplication")]
    public class PlantSpecDrivenJobTests
    {
        private static string Texts(Control c) => c.GetType().Name + ":" + c.Text + "[" + string.Join(",", c.Controls.Cast<Control>().Select(Texts)) + "]";

        [Fact]
        public void Spike()
        {
            string folder = PsdTestProject.Create();
            var seen = new System.Collections.Generic.List<string>();
            WinFormsThread.Run(() =>
            {
                ProjectManager pm = PsdTestProject.Open(folder);
                try
                {
                    System.IO.File.AppendAllText("/tmp/spike036.txt", "handlers: " + string.Join(";", pm.ConfigsMng.LinkHandlers.Select(h => h.Name + "/" + h.IsSpecLink + "/" + h.ConfigStatus.Status + "/" + h.ConfigStatus.Description)) + "\n");
                    PlantSpecDrivenCommands.PelberaPSDCommand();
                }
                finally
                {
                    PsdTestProject.Close();
                }
            }, top => { seen.Add(Texts(top)); System.IO.File.AppendAllText("/tmp/spike036.txt", Texts(top) + "\n"); top.Close(); }, 20000);
        }
    }
}
