using System.Windows.Forms;
using Tekla.Structures.Dialog.UIControls;

namespace pelnovel
{
    /// <summary>
    /// Gives a form its help key: F1 on the form and the help of its save/load bar open that key.
    /// </summary>
    public class UIHelp
    {
        public UIHelp(Form form, HelpProvider helpProvider, SaveLoad saveLoad, string helpKey)
        {
            helpProvider.SetHelpKeyword(form, helpKey);
            helpProvider.SetHelpNavigator(form, HelpNavigator.KeywordIndex);
            helpProvider.SetShowHelp(form, true);
            saveLoad.HelpKeyword = helpKey;
        }
    }
}
