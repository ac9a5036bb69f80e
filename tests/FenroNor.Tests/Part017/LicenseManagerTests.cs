/*
 * Exercises LicenseManager from a state where Init has already been refused. RefusedManager starts
 * it against a loopback port with nothing listening and a licence file that does not exist. Each
 * test then assigns CurrentLicenseData directly and calls the method under test. Code that opens
 * windows runs through WinFormsThread, whose callback closes or drives each window; the tests
 * assert on the collected window texts and the resulting status. Each test instance gets its own
 * temp folder, removed in Dispose, and a product name with a random suffix, so files and registry
 * keys do not collide between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using FenroNor.PlantToolResources.Resources;
using FenroNor.Swp;
using Xunit;

namespace FenroNor.Tests.Part017
{
    /// <summary>
    /// The licence library as its callers start it. No key material ships, so no licence record can
    /// be read or written: a product without a record is refused, and every check past that begins
    /// behind it, on a manager whose start was refused and a record made here (never a licensed one
    /// that a start would accept).
    /// </summary>
    public class LicenseManagerTests : IDisposable
    {
        /// <summary>
        /// Holds the licence file path; it is deleted with everything in it in Dispose.
        /// </summary>
        private readonly string _dir = TestPaths.NewTempDir("swp_");
        /// <summary>
        /// Eight hex characters of a new Guid keep the product name, and the registry key built
        /// from it, distinct for each test instance.
        /// </summary>
        private readonly string _product = "SwpTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// True while a queued click has not yet finished. The polling callback reads it so it does
        /// not act on the activation form again in the meantime.
        /// </summary>
        private bool _clickPending;

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>An address on this machine where nothing listens, so every request is refused.</summary>
        private static string RefusingServerUrl()
        {
            // Port 0 lets the system choose a free port. Stopping the listener releases it, so
            // connections to that port are expected to be refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return $"http://127.0.0.1:{port}/";
        }

        /// <summary>A manager whose start was refused (no record), as the callers hold one after Init.</summary>
        private LicenseManager RefusedManager(string productVersion = "1.0", string hklmRegistryKeyPath = null)
        {
            // The parameterless constructor does not start the manager; Init does, and it throws
            // because there is no record.
            var manager = new LicenseManager();
            var ex = Assert.Throws<SwpExceptionX>(() =>
                manager.Init(RefusingServerUrl(), _product, productVersion, Path.Combine(_dir, "product.lic"), null, hklmRegistryKeyPath));
            // This helper accepts only the Msg_AppCannotStart refusal; any other message fails the
            // calling test at this point.
            Assert.Equal(PlantToolsResources.Msg_AppCannotStart, ex.Message);
            return manager;
        }

        [Fact]
        public void ProductWithoutRecord_IsNotLicensed()
        {
            string licFile = Path.Combine(_dir, "product.lic");

            // The starting constructor throws the same refusal. It also leaves Instance null and
            // creates no licence file.
            var ex = Assert.Throws<SwpExceptionX>(() =>
                new LicenseManager(RefusingServerUrl(), _product, "1.0", licFile, null));

            Assert.Equal(PlantToolsResources.Msg_AppCannotStart, ex.Message);
            Assert.Null(LicenseManager.Instance);
            Assert.False(File.Exists(licFile));
        }

        [Fact]
        public void CheckLicense_ShowsActivation_WhereActivationFails()
        {
            string regKey = @"Software\FenroNorTests\" + _product;
            // The key passed as hklmRegistryKeyPath lies under HKEY_CURRENT_USER and is deleted in
            // the finally block.
            LicenseManager manager = RefusedManager(hklmRegistryKeyPath: @"HKEY_CURRENT_USER\" + regKey);
            // An expired trial installed thirty days ago; with it, CheckLicense opens the
            // activation form.
            manager.CurrentLicenseData = new LicenseManager.LicenseData
            {
                ProductName = _product,
                ProductStatus = ProductStatus.TrialExpired,
                InstallUtcDateTime = DateTime.UtcNow.AddDays(-30)
            };
            int step = 0;
            var messages = new List<List<string>>();

            try
            {
                // Each tick is handed the topmost window. A window other than the activation form
                // is recorded and closed; the activation form is driven according to step.
                WinFormsThread.Run(() => manager.CheckLicense(false, true), form =>
                {
                    if (form.GetType().Name != "ActivationForm")
                    {
                        messages.Add(WinFormsThread.Texts(form));
                        form.Close();
                        return;
                    }
                    // A click is still queued or running. Acting now would advance step a second
                    // time for a single click.
                    if (_clickPending)
                    {
                        return;
                    }
                    TextBox input = WinFormsThread.Find<TextBox>(form).First();
                    // step counts visits to the activation form. Visit 0 enters the serial and
                    // clicks Activate; the next visit closes the form, which leaves step at 2.
                    switch (step++)
                    {
                        case 0:
                            // Single licence: the request carries this machine's hardware id, read
                            // through WMI; Mono has none, so the activation fails before any request.
                            input.Text = "12345-12345-123456-1";
                            Click(form, PlantToolsResources.ActivateBtn);
                            break;
                        default:
                            form.Close();
                            break;
                    }
                });
            }
            finally
            {
                // Passing false means no exception is thrown if the key was never created.
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(regKey, false);
            }

            Assert.Equal(2, step);
            // Exactly one other window appeared, and it carried the activation problem message.
            // The failed activation left both the status and IsLicenseValid unchanged.
            Assert.Single(messages);
            Assert.Contains(PlantToolsResources.Msg_ActivationProblem, messages[0]);
            Assert.Equal(ProductStatus.TrialExpired, manager.CurrentLicenseData.ProductStatus);
            Assert.False(manager.IsLicenseValid);
        }

        [Fact]
        public void NetworkLicenseFromRefusingServer_IsNotAcquired()
        {
            string regKey = @"Software\FenroNorTests\" + _product;
            LicenseManager manager = RefusedManager(hklmRegistryKeyPath: @"HKEY_CURRENT_USER\" + regKey);
            manager.CurrentLicenseData = new LicenseManager.LicenseData { ProductName = _product, ProductStatus = ProductStatus.TrialExpired };
            try
            {
                // The floating-licence server is asked on this machine, where nothing listens on its port.
                var ex = Assert.Throws<SwpException>(() => manager.AcquireNetworkLicense("127.0.0.1", true));

                // The refused connection surfaces as an HttpRequestException wrapped in an
                // SwpException, with code ServerError and the acquire-failed message.
                Assert.Equal(StatusCode.ServerError, ex.SwpExceptionCode);
                Assert.Equal(PlantToolsResources.Msg_AcquireFailed, ex.Message);
                Assert.IsType<System.Net.Http.HttpRequestException>(ex.InnerException);
                Assert.False(manager.IsLicenseValid);
            }
            finally
            {
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(regKey, false);
            }
        }

        /// <summary>Clicks from the form's message loop; the form is left alone until the click has returned.</summary>
        private void Click(Form form, string buttonText)
        {
            // The button is found by its caption, which is the resource text; First throws if no
            // button has that caption.
            Button button = WinFormsThread.Find<Button>(form).First(b => b.Text == buttonText);
            _clickPending = true;
            // BeginInvoke queues the click on the form's message loop and returns at once, so the
            // timer callback is not held up by whatever the click opens. _clickPending is cleared
            // only after PerformClick returns.
            form.BeginInvoke(new Action(() =>
            {
                button.PerformClick();
                _clickPending = false;
            }));
        }

        [Fact]
        public void DateRules_TrialDaysAndFutureTimestamps()
        {
            LicenseManager manager = RefusedManager();
            // With 14 trial days, an install 3 days and 1 hour ago leaves 11 days, and an install
            // 14 days and 1 hour ago is expired. An install time in the future, a last use in the
            // future, or an install time of MinValue each count as expired.
            var cases = new[]
            {
                // install time, last use, expected status, expected days left (of 14)
                (DateTime.UtcNow.AddDays(-3).AddHours(-1), DateTime.MinValue, ProductStatus.Trial, 11),
                (DateTime.UtcNow.AddDays(-14).AddHours(-1), DateTime.MinValue, ProductStatus.TrialExpired, 0),
                (DateTime.UtcNow.AddDays(1), DateTime.MinValue, ProductStatus.TrialExpired, 0),
                (DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddDays(2), ProductStatus.TrialExpired, 0),
                (DateTime.MinValue, DateTime.MinValue, ProductStatus.TrialExpired, 0),
            };
            foreach (var (install, lastUse, status, daysLeft) in cases)
            {
                manager.CurrentLicenseData = new LicenseManager.LicenseData
                {
                    ProductName = _product,
                    ProductStatus = ProductStatus.Trial,
                    InstallUtcDateTime = install,
                    LastUsageUtcDateTime = lastUse,
                    TotalTrialDays = 14
                };
                // ApplyLicenseDateRules may show a window, so it runs on the UI thread and any
                // window it opens is closed at once.
                WinFormsThread.Run(manager.ApplyLicenseDateRules, form => form.Close());

                Assert.Equal(status, manager.CurrentLicenseData.ProductStatus);
                // Days left are checked only for the one case that stays in trial.
                if (status == ProductStatus.Trial)
                {
                    Assert.Equal(daysLeft, manager.TrialDaysLeft);
                }
            }
        }

        [Fact]
        public void DateRules_RentalWindowAndVersionRange()
        {
            LicenseManager manager = RefusedManager("2.5");
            var shown = new List<List<string>>();

            manager.CurrentLicenseData = new LicenseManager.LicenseData
            {
                ProductName = _product,
                ProductStatus = ProductStatus.Active,
                RentalStartDate = DateTime.Now.AddDays(-60),
                RentalEndDate = DateTime.Now.AddDays(-1)
            };
            // A rental that ended yesterday turns Active into RentalExpired and shows one message
            // naming the product.
            WinFormsThread.Run(manager.ApplyLicenseDateRules, form => { shown.Add(WinFormsThread.Texts(form)); form.Close(); });
            Assert.Equal(ProductStatus.RentalExpired, manager.CurrentLicenseData.ProductStatus);
            Assert.False(manager.IsLicenseValid);
            Assert.Contains(string.Format(PlantToolsResources.Msg_LicenseRentalExpired, _product), shown.Single());

            manager.CurrentLicenseData = new LicenseManager.LicenseData
            {
                ProductName = _product,
                ProductStatus = ProductStatus.Active,
                RentalStartDate = DateTime.Now.AddDays(-1),
                RentalEndDate = DateTime.Now.AddDays(30),
                LowestVersion = "1.0",
                HighestVersion = "2.0"
            };
            WinFormsThread.Run(manager.ApplyLicenseDateRules, form => form.Close());
            Assert.Equal(ProductStatus.Active, manager.CurrentLicenseData.ProductStatus);
            // IsLicenseValid is false even though the rental is current and the status stays
            // Active. The manager was made for version 2.5, outside the record's 1.0 to 2.0 range.
            Assert.False(manager.IsLicenseValid);

            // Arguments are the version, then the lowest and the highest. Both bounds count as
            // inside, a null upper bound leaves the range open, and 2.0.1 lies above 2.0.
            Assert.True(VersionsInterval.IsVersionValid("2.0", "1.0", "2.0"));
            Assert.True(VersionsInterval.IsVersionValid("1.0", "1.0", null));
            Assert.False(VersionsInterval.IsVersionValid("2.0.1", "1.0", "2.0"));
            Assert.False(VersionsInterval.IsVersionValid("0.9", "1.0", "2.0"));
        }

        [Fact]
        public void SerialNumberPattern()
        {
            // The accepted cases are hyphen-separated groups of five, five and six digits, then 1
            // or 3 digits. A short group, an empty last group, an empty string and null all fail.
            Assert.True(LicensePattern.IsValidSerialNumberFormat("12345-12345-123456-1"));
            Assert.True(LicensePattern.IsValidSerialNumberFormat("12345-12345-123456-789"));
            Assert.False(LicensePattern.IsValidSerialNumberFormat("1234-12345-123456-1"));
            Assert.False(LicensePattern.IsValidSerialNumberFormat("12345-12345-12345-1"));
            Assert.False(LicensePattern.IsValidSerialNumberFormat("12345-12345-123456-"));
            Assert.False(LicensePattern.IsValidSerialNumberFormat(""));
            Assert.False(LicensePattern.IsValidSerialNumberFormat(null));
        }
    }
}
