/*
 * Tests the licence check and the label lookup. The licence tests run in a separate AppDomain and
 * ask the Security instance for permission. They then look for a serial-number dialog or message
 * box among the open forms, polling with WaitFor until one shows. The localization test writes a
 * small label file, loads it and checks what GetText returns for a known key, an unknown key and a
 * given default.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using pelnovel;
using Xunit;

namespace Apps.Tests
{
    public class PelnovelTests
    {
        private static Security LicenceFor005()
        {
            Security security = Security.GetInstance();
            // Reset before the name and version strings are set, since the instance comes from
            // GetInstance rather than a constructor.
            security.Reset();
            security.SecretProgramNameString = "CreateRevisionReportToolSOLNERIO";
            security.SecretVersionNumberString = "2024";
            return security;
        }

        private static T WaitFor<T>(Func<T> find) where T : class
        {
            // Polls up to 600 times with 50 ms between tries, about 30 seconds, before giving up
            // with a TimeoutException.
            for (int i = 0; i < 600; i++)
            {
                T found = find();
                if (found != null)
                {
                    return found;
                }

                Thread.Sleep(50);
            }

            throw new TimeoutException();
        }

        private static Form OpenForm(Func<Form, bool> match)
        {
            // Copies the open forms to a list before filtering; a form counts only once it has a
            // handle and is visible.
            return Application.OpenForms.Cast<Form>().ToList().FirstOrDefault(f => f.IsHandleCreated && f.Visible && match(f));
        }

        // Mono fixes its registry folders at the first registry read of a domain; the licence check
        // reads the registry, so it runs in a domain of its own and leaves the test domain's as it is.
        private static void InOwnDomain(CrossAppDomainDelegate test)
        {
            // Passes the current setup information, so the new domain loads the test assemblies
            // from the same place.
            AppDomain domain = AppDomain.CreateDomain("licence", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(test);
            }
            finally
            {
                // Unloaded in finally, so the domain goes away even when the test inside it fails.
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void LicenceIsRefusedWithoutWindowWhenNoneIsAsked()
        {
            InOwnDomain(RefusedWithoutWindow);
        }

        [Fact]
        public void LicenceIsRefusedAndATypedSerialIsRefusedToo()
        {
            InOwnDomain(RefusedWithWindow);
        }

        private static void RefusedWithoutWindow()
        {
            Assert.False(LicenceFor005().ObtainPermission(false));
            // Gives a dialog time to appear before checking that none did.
            Thread.Sleep(300);
            Assert.Null(OpenForm(f => f is SerialNumberDialog));
        }

        private static void RefusedWithWindow()
        {
            Security security = LicenceFor005();
            Assert.False(security.ObtainPermission(true));

            SerialNumberDialog dialog = (SerialNumberDialog)WaitFor(() => OpenForm(f => f is SerialNumberDialog));
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            // Reaches the dialog's private text box and OK button by their field names.
            TextBox serial = (TextBox)typeof(SerialNumberDialog).GetField("_txtSerialCode", flags).GetValue(dialog);
            Button ok = (Button)typeof(SerialNumberDialog).GetField("_btnOk1", flags).GetValue(dialog);
            // Runs on the dialog's own thread, which its controls belong to.
            dialog.Invoke((MethodInvoker)(() =>
            {
                serial.Text = "1234-5678";
                ok.PerformClick();
            }));

            // The refusal is shown in a message box over the closed dialog.
            Form message = WaitFor(() => OpenForm(f => f.GetType().Assembly == typeof(Form).Assembly));
            Assert.NotEqual(string.Empty, security.returnMessage);
            message.Invoke((MethodInvoker)message.Close);
            // Returns a non-null empty string only when neither the message box nor the dialog is
            // still open, so WaitFor waits until both have closed.
            WaitFor(() => OpenForm(f => f == message || f is SerialNumberDialog) == null ? string.Empty : null);
            // The typed serial left the licence refused.
            Assert.False(security.ObtainPermission(false));
        }

        [Fact]
        public void LocalizationFindsKnownKeysAndKeepsOthers()
        {
            string ail = Path.Combine(Path.GetTempPath(), "PelnovelTests.ail");
            File.WriteAllLines(ail, new[]
            {
                "string_utf8 albl_ok =",
                "{",
                "    entry = (\"enu\", \"OK\");",
                "    entry = (\"deu\", \"Gut\");",
                "};"
            });
            CSLocalization localization = new CSLocalization(ail);
            // Deleted straight away, so the checks below rely only on what the constructor read.
            File.Delete(ail);
            Assert.Equal("OK", localization.GetText("albl_ok"));
            // An unknown key with no default comes back as the key itself; given a default, the
            // default is returned instead.
            Assert.Equal("albl_cancel", localization.GetText("albl_cancel"));
            Assert.Equal("Cancel", localization.GetText("albl_cancel", "Cancel"));

            // Without the file every label falls back to English, and a hidden text stays its token.
            CSLocalization empty = new CSLocalization("");
            Assert.Equal("OK", empty.GetText("albl_ok", "OK"));
            Assert.Equal("s1263", empty.GetText(StringTable.aju(1263), StringTable.aju(1276)));
        }
    }
}
