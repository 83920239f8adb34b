/*
 * These xUnit tests drive the LicenseKeyTool form and LicenseKeyReaderWriter against the Mono
 * registry kept under HOME. The constructor deletes the SOFTWARE tree before each test, so every
 * test starts with nothing stored. Closing hooks Application.Idle to record and close the modal
 * windows a click or the entry point opens, so those blocking calls can return and the test can
 * inspect what was shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace RF1LicenseKeyTool.Tests
{
    // The README's test command points HOME at a temporary folder for the test host, so the
    // registry that these tests empty and break (below ~/.mono/registry) is their own.
    public class LicenseKeyToolTests
    {
        /// <summary>
        /// This is where the CurrentUser software key lives on disk in Mono's registry, and the
        /// write-failure test puts a plain file at this path.
        /// </summary>
        private static readonly string Software =
            Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".mono/registry/CurrentUser/software");

        public LicenseKeyToolTests()
        {
            // This refuses to go on unless HOME lies under the temporary folder, so the deletion
            // below can only reach a throwaway registry.
            Assert.True(Software.StartsWith(Path.GetTempPath()), "Run the tests with HOME at a temporary folder, as the README says.");
            // Passing false means a tree that is already absent is not an error.
            Registry.CurrentUser.DeleteSubKeyTree("SOFTWARE", false);
        }

        // Runs act and, each time its message loop goes idle, closes every open form of type T,
        // first noting what describe says of it.
        private static List<string> Closing<T>(Action act, Func<T, string> describe) where T : Form
        {
            var seen = new List<string>();
            EventHandler idle = (sender, e) =>
            {
                // The open forms are copied with ToArray before closing, because Close removes
                // each form from OpenForms while the loop would still be enumerating it.
                foreach (T form in Application.OpenForms.OfType<T>().ToArray())
                {
                    seen.Add(describe(form));
                    form.Close();
                }
            };
            Application.Idle += idle;
            try
            {
                act();
            }
            finally
            {
                // The handler is removed even when act throws, so it cannot close forms that later
                // tests open.
                Application.Idle -= idle;
            }
            return seen;
        }

        [Theory]
        [InlineData(null, "Please enter your")]
        [InlineData("ABCD-1234", "The license key is already set")]
        public void OpeningShowsTheStoredKeyAndTheFittingPrompt(string stored, string prompt)
        {
            if (stored != null)
            {
                LicenseKeyReaderWriter.Write(stored);
            }

            using (var tool = new LicenseKeyTool(false, Int32.MinValue, Int32.MinValue))
            {
                tool.Show();

                // When nothing is stored, the text box is expected to be empty rather than null.
                Assert.Equal(stored ?? "", tool.Controls["textBoxLicenseKey"].Text);
                Assert.StartsWith(prompt, tool.Controls["label2"].Text);
            }
        }

        [Fact]
        public void AWhitespaceOnlyKeyKeepsTheFirstRunPrompt()
        {
            // Mono's registry reads a whitespace-only value back empty, so the key is put in the
            // text box before the form loads, as the constructor would put a stored one.
            using (var tool = new LicenseKeyTool(false, Int32.MinValue, Int32.MinValue))
            {
                tool.Controls["textBoxLicenseKey"].Text = "   ";
                tool.Show();

                Assert.StartsWith("Please enter your", tool.Controls["label2"].Text);
            }
        }

        [Theory]
        [InlineData("/installer:800,600", true)]
        [InlineData("/installer:800", false)]
        public void InstallerModeCentresTheFormOnTheGivenPoint(string argument, bool centred)
        {
            // Invoking the entry point runs the program as the command line would. Each window's
            // centre is recorded as "x,y" with integer halves, so Left 650 and Width 300 give 800.
            List<string> centres = Closing<LicenseKeyTool>(
                () => typeof(LicenseKeyTool).Assembly.EntryPoint.Invoke(null, new object[] { new[] { argument } }),
                tool => (tool.Left + tool.Width / 2) + "," + (tool.Top + tool.Height / 2));

            // Single also checks that exactly one form was shown. With the y value missing, the
            // centre must not land on 800,600.
            Assert.Equal(centred, centres.Single() == "800,600");
        }

        [Fact]
        public void OKWithAChangedKeyStoresItConfirmsAndCloses()
        {
            // The form is not in a using block, because the test checks that the click disposes
            // it.
            var tool = new LicenseKeyTool(false, Int32.MinValue, Int32.MinValue);
            tool.Show();
            // The key is typed after Show, so it differs from what the form loaded.
            tool.Controls["textBoxLicenseKey"].Text = "NEW-KEY";

            List<string> boxes = Closing<MyMessageBox>(
                () => ((Button)tool.Controls["buttonSetLicenseKey"]).PerformClick(),
                box => box.Controls["labelMessage"].Text);

            Assert.Equal("NEW-KEY", LicenseKeyReaderWriter.Read());
            Assert.Contains("successfully saved", boxes.Single());
            Assert.True(tool.IsDisposed);
        }

        [Fact]
        public void OKWithTheKeyUnchangedWritesNothingAndCloses()
        {
            LicenseKeyReaderWriter.Write("OLD-KEY");
            var tool = new LicenseKeyTool(false, Int32.MinValue, Int32.MinValue);
            tool.Show();
            // Changed behind the form's back: a write of the unchanged text would undo this.
            LicenseKeyReaderWriter.Write("CHANGED-ELSEWHERE");

            List<string> boxes = Closing<MyMessageBox>(
                () => ((Button)tool.Controls["buttonSetLicenseKey"]).PerformClick(),
                box => box.Controls["labelMessage"].Text);

            Assert.Equal("CHANGED-ELSEWHERE", LicenseKeyReaderWriter.Read());
            // An unchanged key gives no confirmation box at all.
            Assert.Empty(boxes);
            Assert.True(tool.IsDisposed);
        }

        [Fact]
        public void OKWhenTheWriteFailsShowsTheFailureAndStaysOpen()
        {
            // The constructor has already deleted the tree, so this leaves an empty file where the
            // software key's folder would have to be created.
            File.WriteAllText(Software, "");
            try
            {
                using (var tool = new LicenseKeyTool(false, Int32.MinValue, Int32.MinValue))
                {
                    tool.Show();
                    tool.Controls["textBoxLicenseKey"].Text = "NEW-KEY";

                    List<string> boxes = Closing<MyMessageBox>(
                        () => ((Button)tool.Controls["buttonSetLicenseKey"]).PerformClick(),
                        box => box.Controls["labelMessage"].Text);

                    Assert.Contains("Failed to save", boxes.Single());
                    // After a failed save the form is still shown, so the user can retry.
                    Assert.True(tool.Visible);
                }
            }
            finally
            {
                // The file is removed so the next test's reset and writes see an ordinary registry
                // again.
                File.Delete(Software);
            }
        }

        [Fact]
        public void ReadGivesEmptyNotNullWhenNothingIsStored()
        {
            // After the reset there is no stored value, and Read must give String.Empty rather
            // than null.
            Assert.Equal(String.Empty, LicenseKeyReaderWriter.Read());
        }
    }
}
