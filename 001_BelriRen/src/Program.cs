/*
 * Starts the tool. It sets the default tool type and asks the pelnovel Security singleton for
 * permission under one program name; only if that succeeds does it check a second name, falling
 * back to SequencerTool when the second check fails. The dialog is then shown over the Tekla main
 * window and run as the message loop. If that throws, event registration and the picker threads
 * are torn down, each in its own try so that one failure does not skip the rest. Temporary model
 * visualization is cleared in every case.
 */
using pelnovel;
using System;
using System.Threading;
using System.Windows.Forms;
using BelriRen;
using Tekla.Structures;
using Tekla.Structures.Model.UI;

internal static class Program
{
    [STAThread]
    private static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        MainDialog.ToolType = MainDialog.TypeOfTool.TruckLoadTool;
        pelnovel.Security instance = pelnovel.Security.GetInstance();
        instance.SecretProgramNameString = ResourceLookup.LookupString(4798);
        instance.SecretVersionNumberString = ResourceLookup.LookupString(11183);
        if (instance.ObtainPermission(true))
        {
            instance.Reset();
            instance.SecretProgramNameString = ResourceLookup.LookupString(4689);
            instance.SecretVersionNumberString = ResourceLookup.LookupString(11183);
            if (!instance.ObtainPermission(false))
            {
                MainDialog.ToolType = MainDialog.TypeOfTool.SequencerTool;
            }
            MainDialog dialog = new MainDialog();
            try
            {
                dialog.Show(TeklaStructures.MainWindow);
                Application.Run(dialog);
            }
            catch (Exception)
            {
                try
                {
                    dialog.TSEvents.UnRegister();
                }
                catch
                {
                }
                foreach (Thread thread in dialog.PartsPickerThreads)
                {
                    try
                    {
                        thread.Abort();
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                try
                {
                    ModelObjectVisualization.ClearAllTemporaryStates();
                }
                catch
                {
                }
            }
        }
    }
}
