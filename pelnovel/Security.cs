/*
 * Validates a licence number for the running program against this machine and against the program
 * names it was given, and keeps the licence and warning flags in one per-user registry key.
 * ObtainPermission reads a stored licence from that key, and CheckLicenceNumber decodes it with
 * DecryptX. In the decoded text, the last segment must match a code derived from the startup
 * drive's volume serial, the next-to-last is an expiry date or a fixed marker, and the rest are
 * program names. If the check fails and windows are allowed, a background thread offers a serial
 * number dialog and stores an accepted entry. For dated licences, TestAndPersistToggleState shows
 * at most one expiry warning per day on its own thread, and a registry flag can mute each warning
 * tier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace pelnovel
{
    public class Security
    {
        /// <summary>
        /// Text of the last outcome, set by CheckLicenceNumber and shown by
        /// ActivateSerialNumberDialog; ObtainPermission clears it on each call, so callers should
        /// read it after that call returns.
        /// </summary>
        public string returnMessage;

        private static string licenceNetLibK;

        /// <summary>
        /// Subkey path under the current user's registry hive; every registry read and write in
        /// this class opens or creates this one key.
        /// </summary>
        private static string regKeyD;

        private static Settings settings;

        private CSLocalization cslocalization;

        private String licenceFileNameP;

        private string noteE;

        private bool persistNoteH;

        private bool persistProgramNameF;

        private bool persistVersionNumberG;

        /// <summary>
        /// Filled by ObtainPermission from SecretProgramNameString split on ';'; CheckLicenceNumber
        /// accepts a licence when one of its name segments equals an entry here exactly.
        /// </summary>
        private List<string> internalLowerCaseProgramNames;

        private string publicProgramNameO;

        private string publicVersionNumberM;

        private string secretProgramNameQ;

        private string secretVersionNumberR;

        /// <summary>
        /// Non-null only while the dialog thread is showing a dialog; ActivateSerialNumberDialog
        /// uses it to raise the open dialog instead of creating a second one.
        /// </summary>
        private SerialNumberDialog serialNumberDialog;

        /// <summary>
        /// Shared instance created lazily by GetInstance; the constructor is private, so all
        /// configuration goes through this one object.
        /// </summary>
        private static  Security instanceM;

        /// <summary>
        /// Encoded licence being checked; filled from the registry or from the dialog and written
        /// back by the Persist methods.
        /// </summary>
        private string licenceNumberN = string.Empty;

        /// <summary>
        /// Each errorCode array holds a pair that is passed, in order, as the two arguments of
        /// cslocalization.GetText to build a user message.
        /// </summary>
        private string[] errorCode80002 = new string[] { StringTable.aju (1263), StringTable.aju (1276) };

        private string[] errorCode80006 = new string[] { StringTable.aju (1741), StringTable.aju (1783) };

        private string[] errorCode80005 = new string[] { StringTable.aju (1688), StringTable.aju (1700) };

        private string[] errorCode80007 = new string[] { StringTable.aju (1572), StringTable.aju (1634) };

        private string[] errorCode80008 = new string[] { StringTable.aju (1067), StringTable.aju (1115) };

        private string[] errorCode80001 = new string[] { StringTable.aju (1137), StringTable.aju (1437) };

        private string[] errorCode60001 = new string[] { StringTable.aju (1447), StringTable.aju (1521) };

        private string[] errorCode60002 = new string[] { StringTable.aju (1050), StringTable.aju (1040) };

        private string[] errorCode60003 = new string[] { StringTable.aju (1039), StringTable.aju (1030) };

        private string[] errorCode60004 = new string[] { StringTable.aju (1942), StringTable.aju (2010) };

        private string[] errorCode60005 = new string[] { StringTable.aju (1355), StringTable.aju (1383) };

        /// <summary>
        /// Runs once before first use, so regKeyD and the shared settings object exist before any
        /// instance method touches the registry or sets LicenceFileName.
        /// </summary>
        static Security()
        {
            licenceNetLibK = StringTable.aju (244);
            regKeyD = StringTable.aju (0);
            settings = new Settings (licenceNetLibK);
        }

        private Security()
        {
            // Reset must come first because it creates the program-name list that ObtainPermission
            // appends to.
            Reset ();
            cslocalization = new CSLocalization ("");
        }

        public string LicenceFileName
        {
            set
            {
                licenceFileNameP = value;
                // Forwards the file name to the static settings object, so it affects every user
                // of that object, not only this instance.
                settings.FileName = value;
            }
        }

        public string Note
        {
            get { return noteE; }
            set { noteE = value; }
        }

        public bool PersistNote
        {
            set { persistNoteH = value; }
        }

        public bool PersistProgramName
        {
            set { persistProgramNameF = value; }
        }

        public bool PersistVersionNumber
        {
            set { persistVersionNumberG = value; }
        }

        public string PublicProgramName
        {
            get { return publicProgramNameO; }
            set { publicProgramNameO = value; }
        }

        public string PublicVersionNumber
        {
            get { return publicVersionNumberM; }
            set { publicVersionNumberM = value; }
        }

        /// <summary>
        /// Holds one or more program names separated by ';'; nothing is split until
        /// ObtainPermission runs.
        /// </summary>
        public string SecretProgramNameString
        {
            set { secretProgramNameQ = value; }
        }

        public string SecretVersionNumberString
        {
            set { secretVersionNumberR = value; }
        }

        /// <summary>
        /// Used by ActivateSerialNumberDialog to raise an already running window instead of opening
        /// a new dialog.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("USER32.DLL", EntryPoint = "SetForegroundWindow")]
        public static extern bool SetForegroundWindow (IntPtr hWnd);

        /// <summary>
        /// Only VolumeSerialNumber is used by the caller; the buffers and the other out values are
        /// required by the call signature.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GetVolumeInformation")]
        private static extern long VolumeInformation (
            string PathName,
            System.Text.StringBuilder VolumeNameBuffer,
            UInt32 VolumeNameSize,
            ref UInt32 VolumeSerialNumber,
            ref UInt32 MaximumComponentLength,
            ref UInt32 FileSystemFlags,
            System.Text.StringBuilder FileSystemNameBuffer,
            UInt32 FileSystemNameSize);

        /// <summary>
        /// Not synchronised: the instance is created on the first call and the same object is
        /// returned afterwards.
        /// </summary>
        public static Security GetInstance()
        {
            if (instanceM == null)
            {
                instanceM = new Security ();
            }

            return instanceM;
        }

        /// <summary>
        /// Returns true only when a licence already stored in the registry passes
        /// CheckLicenceNumber; the dialog path always returns false at once, because its outcome
        /// arrives later on another thread and is only persisted. Any exception is swallowed and
        /// gives false.
        /// </summary>
        public bool ObtainPermission(bool showWindows = true)
        {
            bool flag = false;

            licenceNumberN = string.Empty;
            returnMessage = string.Empty;

            try
            {
                // Split must happen before the check, because CheckLicenceNumber compares licence
                // segments against this list; an empty secret name still adds one empty entry.
                string[] stringSeparators = secretProgramNameQ.Split (';');

                internalLowerCaseProgramNames.AddRange (stringSeparators);
                // This also loads licenceNumberN from the registry as a side effect, and that
                // value is what is checked next.
                if (HaveWeAlreadyBeenSendSerialNumberRegistry ())
                {
                    flag = CheckLicenceNumber (licenceNumberN, showWindows);
                }

                if (!flag
                    && showWindows)
                {
                    int managedThreadId = Thread.CurrentThread.ManagedThreadId;
                    // The dialog runs on a new thread, so this method returns without waiting for
                    // the user; showWindows is boxed and passed on as the thread argument.
                    Thread thread = new Thread (new ParameterizedThreadStart (ActivateSerialNumberDialog));

                    thread.Start (showWindows);
                    flag = false;
                }
            }
            catch
            {
            }

            return flag;
        }

        /// <summary>
        /// Clears all configuration and state back to empty values; the program-name list is
        /// replaced, not cleared, so a fresh list is used afterwards.
        /// </summary>
        public void Reset()
        {
            licenceFileNameP = string.Empty;
            secretProgramNameQ = string.Empty;
            secretVersionNumberR = string.Empty;
            publicProgramNameO = string.Empty;
            publicVersionNumberM = string.Empty;
            persistNoteH = false;
            noteE = string.Empty;
            persistProgramNameF = false;
            persistVersionNumberG = false;
            returnMessage = string.Empty;
            internalLowerCaseProgramNames = new List<string> ();
            licenceNumberN = string.Empty;
        }

        /// <summary>
        /// Decodes the licence, splits it on ';' and reads it from the end: the last segment is the
        /// machine code, the next is an expiry date or a marker, and all earlier segments are
        /// program names. Returns true on the first name that matches. Too few segments or no
        /// matching name gives message 80007, a machine mismatch gives 80001, a past expiry gives
        /// 80005, and a parse failure falls into the catch and gives 80001.
        /// </summary>
        private bool CheckLicenceNumber(string inCheckLicenceNumber, bool showWindows)
        {
            string text;

            try
            {
                text = DecryptX (inCheckLicenceNumber);

                string[] stringSeparators = text.Split (';');
                // Needs at least three segments (one name, the date field and the machine code);
                // otherwise control falls through to the 80007 result at the end.
                if (stringSeparators.Length > 2)
                {
                    bool flag = CheckSerial (StringTable.aju (2036),
                                             StringTable.aju (3634),
                                             stringSeparators[stringSeparators.Length - 1]);
                    if (!flag)
                    {
                        returnMessage = cslocalization.GetText (errorCode80001[0],
                                                                errorCode80001[1]);
                        return false;
                    }

                    // MaxValue stays in place for licences without a date; flag2 records whether a
                    // real expiry date was parsed.
                    DateTime today = DateTime.MaxValue;
                    DateTime dateTime = DateTime.MaxValue;
                    bool flag2 = false;
                    // A date segment equal to this fixed table string means no expiry check, and
                    // then the later warning logic is skipped.
                    if (stringSeparators[stringSeparators.Length - 2] != StringTable.aju (1792))
                    {
                        today = DaytimeClock.GetToday ();

                        int[] array = new int[3];
                        // The date is read as three dot-separated integers in the order day,
                        // month, year; fewer than three parts, non-numbers or an impossible date
                        // throw and end in the 80001 catch.
                        string[] array2 = stringSeparators[stringSeparators.Length - 2].Split (new char[]
                                                                                       {
                                                                                           '.'
                                                                                       });
                        for (int i = 0; i < 3; i++)
                        {
                            array[i] = Convert.ToInt32 (array2[i]);
                        }
                        dateTime = new DateTime (array[2],
                                                 array[1],
                                                 array[0]);
                        // Expiry is inclusive: the licence still passes on the expiry day itself
                        // and fails from the following day.
                        if (today > dateTime)
                        {
                            returnMessage = cslocalization.GetText (errorCode80005[0],
                                                                    errorCode80005[1])
                                            + StringTable.aju (1821)
                                            + stringSeparators[stringSeparators.Length - 2];
                            return false;
                        }

                        flag2 = true;
                    }

                    int j = 0;
                    // Scans only the name segments, which excludes the last two; the first segment
                    // that matches the configured names or equals the fixed wildcard string ends
                    // the loop with success.
                    while (j < stringSeparators.Length - 2)
                    {
                        bool flag3 = false;
                        foreach (string text2 in internalLowerCaseProgramNames)
                        {
                            if (text2.CompareTo (stringSeparators[j]) == 0)
                            {
                                flag3 = true;
                                break;
                            }
                        }

                        bool flag4;
                        flag4 = !flag3 && !(stringSeparators[j] == StringTable.aju (1811));
                        if (flag4)
                        {
                            j++;
                            continue;
                        }

                        // A dated licence reports its expiry and may trigger a near-expiry
                        // warning; an undated one reports message 80006. When showWindows is
                        // false, the method returns true without setting any message.
                        if ((flag2 & showWindows))
                        {
                            returnMessage = cslocalization.GetText (errorCode80008[0],
                                                                    errorCode80008[1])
                                            + StringTable.aju (1821)
                                            + stringSeparators[stringSeparators.Length - 2];
                            TestAndPersistToggleState (today, dateTime);
                        }
                        else
                        {
                            if (showWindows)
                            {
                                returnMessage = cslocalization.GetText (errorCode80006[0],
                                                                        errorCode80006[1]);
                            }
                        }

                        return true;
                    }
                }
            }
            catch (Exception)
            {
                returnMessage = cslocalization.GetText (errorCode80001[0],
                                                        errorCode80001[1]);
                return false;
            }

            returnMessage = cslocalization.GetText (errorCode80007[0],
                                                    errorCode80007[1]);

            return false;
        }

        /// <summary>
        /// Reverses a repeating-key character shift. Each output code is input minus key character
        /// plus 62, wrapped into the printable range 32 to 125 by adding or subtracting 94.
        /// Example: input 'A' (65) with key 'A' (65) gives 62, which is '&gt;'.
        /// </summary>
        private string DecryptX(string inNumberString)
        {
            string someText = StringTable.aju (1826);

            string text = string.Empty;

            for (int i = 0; i < inNumberString.Length; i++)
            {
                // The key repeats cyclically through the modulo, so a licence of any length is
                // decoded with the same key.
                int num = inNumberString[i] + 94 - someText[i%someText.Length] - 32;
                if (num < 32)
                {
                    num = num + 126 - 32;
                }
                else if (num >= 126)
                {
                    num = num - 126 + 32;
                }

                text += Convert.ToChar (num).ToString ();
            }

            return text;
        }

        /// <summary>
        /// Builds the remaining-days message. Days are the truncated whole days between the two
        /// dates, for example 10 days gives the plural text 60002, while 1 or fewer gives the
        /// singular text 60003 followed by an extra table string.
        /// </summary>
        private string ReturnValidDateString(DateTime startDate, DateTime baseLineDate)
        {
            TimeSpan timeSpan = baseLineDate - startDate;
            int num = (int)timeSpan.TotalDays;
            return cslocalization.GetText (errorCode60005[0],
                                           errorCode60005[1])
                   + StringTable.aju (1821) + num + StringTable.aju (1821)
                   + ((num > 1)
                          ? cslocalization.GetText (errorCode60002[0],
                                                    errorCode60002[1])
                          : (cslocalization.GetText (errorCode60003[0],
                                                     errorCode60003[1])
                             + StringTable.aju (1846)));
        }

        /// <summary>
        /// Returns the serial number of the volume rooted at the given drive letter; the value
        /// starts at 0 and stays 0 when the native call throws.
        /// </summary>
        private uint GetVolumeSerial(string driveLetter)
        {
            uint num = 0u;
            uint num2 = 0u;
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder (256);
            uint num3 = 0u;
            System.Text.StringBuilder stringBuilder2 = new System.Text.StringBuilder (256);
            // The drive letter alone is not a root path, so a table suffix is appended before the
            // call.
            driveLetter += StringTable.aju (1844);

            try
            {
                VolumeInformation (driveLetter,
                                   stringBuilder,
                                   (uint)stringBuilder.Capacity,
                                   ref num,
                                   ref num2,
                                   ref num3,
                                   stringBuilder2,
                                   (uint)stringBuilder2.Capacity);
            }
            catch
            {
                num = 0u;
            }

            return num;
        }

        /// <summary>
        /// Recomputes the machine code from the startup drive's volume serial and compares it,
        /// ignoring case, with the given segment. Both parts of the expected code depend on the
        /// volume serial and on the character-code sum of the upper-cased tool name plus the first
        /// product-code character. Any exception, such as a serial with fewer than four digits,
        /// gives false.
        /// </summary>
        private bool CheckSerial(string toolName,
                                 string productCode,
                                 string inNumberString)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo (Application.StartupPath);
            bool flag = false;
            // Only the first character of the application's root directory is used, so the code is
            // tied to the drive the program starts from.
            char c = directoryInfo.Root.ToString () [0];
            string text;
            text = c.ToString ();

            try
            {
                uint num = GetVolumeSerial (text) - 1964u;

                // Takes the last four decimal digits and multiplies by 7. Example: num 123456
                // gives "3456" and num2 24192; the same transformation is repeated in
                // TestAndPersistToggleState for the message text.
                int num2 = int.Parse (num.ToString ().Substring (num.ToString ().Length - 4,
                                                                 4)) * 7;

                toolName = toolName.ToUpper ();
                string text4 = toolName + productCode.Substring (0, 1);
                int num3 = 0;
                for (int i = 0; i < text4.Length; i++)
                {
                    num3 += text4 [i];
                }

                // num2 / 7 below gives back the four-digit value, for example 3456, so the second
                // part of the code is 4 times those digits plus 5 times the character sum.
                long num4 = num - num2 - 3 * num3;
                string text6 = num4.ToString (StringTable.aju (1865));

                string text7 = (num2 / 7 * 4 + 5 * num3).ToString (StringTable.aju (1871));
                // Both halves are formatted with table format strings and joined with a table
                // separator; upper-casing both this and the input makes the comparison
                // case-insensitive.
                string text5 = (text6 + StringTable.aju (1868) + text7).ToUpper ();

                text4 = inNumberString.ToUpper ();
                if (text5.CompareTo (text4) == 0)
                {
                    flag = true;
                }
            }
            catch
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Loads licenceNumberN from the registry and reports whether a value was found; a missing
        /// key throws on GetValue and is caught as false.
        /// </summary>
        private bool HaveWeAlreadyBeenSendSerialNumberRegistry()
        {
            bool result = false;
            try
            {
                RegistryKey registryKey = Registry.CurrentUser.OpenSubKey (regKeyD);
                licenceNumberN = (string)registryKey.GetValue (StringTable.aju (1887));
                if (licenceNumberN == null)
                {
                    return result;
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Writes the licence under the fixed name and stores toggleState under a value named by
        /// the caller; ShowServicePackMessageBox passes a warning type here, so writing false mutes
        /// that warning tier.
        /// </summary>
        private bool PersistLicenceNumberRegistry(bool toggleState, string publicProgramName)
        {
            bool result = false;
            try
            {
                RegistryKey registryKey = Registry.CurrentUser.CreateSubKey (regKeyD);
                // A bool passed to SetValue is stored as a string, which is why readers cast to
                // string and use Convert.ToBoolean.
                registryKey.SetValue (StringTable.aju (1887),
                                      licenceNumberN);
                registryKey.SetValue (publicProgramName,
                                      toggleState);
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Stores the licence, sets all four flag values to the same state and records today's date
        /// under the last-check value. With true, this re-enables every warning tier after a new
        /// serial number is accepted.
        /// </summary>
        private bool PersistToggleState(bool toggleState)
        {
            bool result = false;
            try
            {
                RegistryKey registryKey = Registry.CurrentUser.CreateSubKey (regKeyD);
                registryKey.SetValue (StringTable.aju (1887),
                                      licenceNumberN);
                registryKey.SetValue (StringTable.aju (1919),
                                      toggleState);
                registryKey.SetValue (StringTable.aju (143),
                                      toggleState);
                registryKey.SetValue (StringTable.aju (149),
                                      toggleState);
                registryKey.SetValue (StringTable.aju (184),
                                      toggleState);
                // The same value name and format string are read by TestAndPersistToggleState, so
                // writing today here suppresses a warning on the day of activation.
                registryKey.SetValue (StringTable.aju (194),
                                      DateTime.Today.ToString (StringTable.aju (212)));
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Runs on its own thread. If any process has a window title containing the table string,
        /// the last such window found is brought forward and no dialog opens. Otherwise one modal
        /// serial dialog is shown, and an accepted serial that passes CheckLicenceNumber is stored
        /// along with the reset flags.
        /// </summary>
        private void ActivateSerialNumberDialog(object inShowWindows)
        {
            try
            {
                IntPtr hWnd = IntPtr.Zero;
                Process[] processes = Process.GetProcesses ();

                Process[] array = processes;
                int num = 0;
                while (num < array.Length)
                {
                    Process process = array [num];

                    if (process.MainWindowTitle.Contains (StringTable.aju (225)))
                    {
                        hWnd = process.MainWindowHandle;
                    }

                    num++;
                }

                if (hWnd != IntPtr.Zero)
                {
                    SetForegroundWindow (hWnd);
                }
                else
                {
                    if (serialNumberDialog == null)
                    {
                        serialNumberDialog = new SerialNumberDialog ();

                        // Shows the reason the stored licence failed before asking for a new
                        // number.
                        if (returnMessage != string.Empty)
                        {
                            MessageBox.Show (returnMessage);
                        }

                        serialNumberDialog.ShowDialog ();
                        if (serialNumberDialog.DialogResult == DialogResult.OK)
                        {
                            returnMessage = string.Empty;

                            // returnMessage is cleared first, so the message shown below comes
                            // only from this check.
                            if (CheckLicenceNumber (serialNumberDialog.SerialNumber,
                                                    (bool)inShowWindows))
                            {
                                licenceNumberN = serialNumberDialog.SerialNumber;
                                PersistToggleState (true);
                            }

                            if (returnMessage != string.Empty)
                            {
                                MessageBox.Show (returnMessage);
                            }
                        }

                        // Cleared after the modal dialog closes, so a later request can open a new
                        // dialog.
                        serialNumberDialog = null;
                    }
                    else
                    {
                        try
                        {
                            serialNumberDialog.BringToFront ();
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (ThreadAbortException ex)
            {
                ex.ToString ();
            }
            catch (Exception ex2)
            {
                MessageBox.Show (ex2.ToString ());
            }
            
            Environment.ExitCode = 0;
        }

        #region date checks

             private void PersistToggleStateNoTrialDays(string publicProgramName)
            {
                PersistLicenceNumberRegistry (false, publicProgramName);
            }

             /// <summary>
             /// Shows at most one warning per calendar day, using the last-check date kept in the
             /// registry, and picks a tier by the distance to expiry: 14 to 30 days, 7 to under 14
             /// days, or 7 days or less. Beyond 30 days nothing is shown, but the day is still
             /// recorded.
             /// </summary>
             private void TestAndPersistToggleState(DateTime today,
                                                    DateTime baseLineDate)
            {
                RegistryKey registryKey = Registry.CurrentUser.CreateSubKey (regKeyD);

                DateTime dateTime = today.AddDays (30d);
                DateTime dateTime2 = today.AddDays (14d);

                DateTime dateTime3 = today.AddDays (7d);

                DirectoryInfo directoryInfo = new DirectoryInfo (Application.StartupPath);
                char c = directoryInfo.Root.ToString () [0];
                string text = c.ToString ();
                // Recomputes the same volume-derived numbers as CheckSerial so they can be
                // included in the message text handed to the warning dialog.
                uint num = GetVolumeSerial (text) - 1964u;
                int num2 = int.Parse (num.ToString ().Substring (num.ToString ().Length - 4,
                                                                 4)) * 7;

                string text2 = cslocalization.GetText (errorCode60001[0],
                                                       errorCode60001[1])
                               + StringTable.aju (1821) + Environment.NewLine;

                text2 += cslocalization.GetText (errorCode80002[0],
                                                 errorCode80002[1])
                         + StringTable.aju (1821) + num.ToString () + StringTable.aju (1868) + num2.ToString ()
                         + Environment.NewLine
                         + cslocalization.GetText (errorCode60004[0],
                                                   errorCode60004[1]);

                string text3 = string.Empty;
                try
                {
                    text3 = (string)registryKey.GetValue (StringTable.aju (194));
                }
                catch
                {
                    text3 = string.Empty;
                }

                string todayString = DateTime.Today.ToString (StringTable.aju (212));

                // The date is saved before a tier is tested, so a muted tier or a day with no
                // warning still counts as checked for today.
                if (text3 != todayString)
                {
                    try
                    {
                        registryKey.SetValue (StringTable.aju (194),
                                              todayString);
                    }
                    catch
                    {
                    }

                    // Boundary example: expiry exactly 14 days away matches this first tier, and
                    // expiry 7 days away matches the second tier below.
                    if (dateTime >= baseLineDate
                        && dateTime2 <= baseLineDate)
                    {
                        // A tier is muted only when its value exists and parses as false; a
                        // missing value means the warning is shown.
                        if (!Convert.ToBoolean ((string)registryKey.GetValue (StringTable.aju (184)))
                            && registryKey.GetValue (StringTable.aju (184)) != null)
                        {
                            return;
                        }

                        LaunchServicePackMessageBox (today,
                                                     baseLineDate,
                                                     text2,
                                                     StringTable.aju (184));
                    }
                    else
                    {
                        if (dateTime2 >= baseLineDate
                            && dateTime3 <= baseLineDate)
                        {
                            if (!Convert.ToBoolean ((string)registryKey.GetValue (StringTable.aju (143)))
                                && registryKey.GetValue (StringTable.aju (143)) != null)
                            {
                                return;
                            }

                            LaunchServicePackMessageBox (today,
                                                         baseLineDate,
                                                         text2,
                                                         StringTable.aju (143));
                        }
                        else
                        {
                            // Covers expiry from today up to 7 days away; past dates never get
                            // here because CheckLicenceNumber rejects them first.
                            if (dateTime3 >= baseLineDate)
                            {
                                if (!Convert.ToBoolean ((string)registryKey.GetValue (StringTable.aju (149)))
                                    && registryKey.GetValue (StringTable.aju (149)) != null)
                                {
                                    return;
                                }

                                LaunchServicePackMessageBox (today,
                                                             baseLineDate,
                                                             text2,
                                                             StringTable.aju (149));
                            }
                        }
                    }
                }
            }

             /// <summary>
             /// Packs the four arguments in a fixed order into a list and shows the dialog on a new
             /// thread, so the licence check does not wait for the user; failures to start are
             /// swallowed.
             /// </summary>
             private void LaunchServicePackMessageBox(DateTime today,
                                                                   DateTime baseLineDate,
                                                                   string emailText,
                                                                   string typeOfWarning)
            {
                try
                {
                    ArrayList arrayList = new ArrayList ();
                    arrayList.Add (today);
                    arrayList.Add (baseLineDate);
                    arrayList.Add (emailText);
                    arrayList.Add (typeOfWarning);
                    Thread thread = new Thread (new ParameterizedThreadStart (ShowServicePackMessageBox));

                    thread.Start (arrayList);
                }
                catch
                {
                }
            }

            /// <summary>
            /// Unpacks the list in the order LaunchServicePackMessageBox filled it. If the user
            /// ticks the dialog's check option, the tier named by TypeOfWarning is written as
            /// false, and that mutes this tier in later runs.
            /// </summary>
            private void ShowServicePackMessageBox(object arguments)
            {
                MessageBoxDialog messageBoxDialog = new MessageBoxDialog ();

                messageBoxDialog.MessageText = ReturnValidDateString ((DateTime)(arguments as ArrayList) [0], (DateTime)(arguments as ArrayList) [1]);

                messageBoxDialog.EmailText = (arguments as ArrayList) [2] as string;
                messageBoxDialog.TypeOfWarning = (arguments as ArrayList) [3] as string;
                messageBoxDialog.ShowDialog ();

                if (messageBoxDialog.CheckShow)
                {
                    PersistToggleStateNoTrialDays (messageBoxDialog.TypeOfWarning);
                }
            }

            #endregion

        /// <summary>
        /// Single source of today's date for the expiry comparison in CheckLicenceNumber; it
        /// returns the local date with no time part.
        /// </summary>
        private static class DaytimeClock
        {
            public static DateTime GetToday()
            {
                return DateTime.Today;
            }
        }
    }
}
