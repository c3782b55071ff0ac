using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Tekla.Structures.Dialog.UIControls;
using Xunit;

namespace Apps.Tests
{
    /// <summary>
    /// The 003 plug-in's dialog, as the host creates it when the user opens the component.
    /// </summary>
    [Collection("Tekla model")]
    public class ConnectionPluginDialogTests
    {
        static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void TheDialogOpensWithItsControlsAndImageLists()
        {
            using (CS_Part_to_part_fitting_Net_j003 form = new CS_Part_to_part_fitting_Net_j003())
            {
                form.Show();
                // The constructor ran past InitializeComponent: the model was created at its end.
                Assert.NotNull(Field<object>(form, "_model"));
                Assert.Equal(new[] { 8, 27, 4, 6 }, new[] { "imageListWeldType", "imageListWeldSymbolType", "imageListContour", "imageListFinish" }
                    .Select(name => Field<ImageList>(form, name).Images.Count));
                Assert.Same(Field<ImageList>(form, "imageListWeldSymbolType"), Field<ImageListComboBox>(form, "imageComboBoxTypeAbove").ImageList);
                Assert.True(Field<TabControl>(form, "tabControl1").TabPages.Count > 0);
            }
        }

        [Fact]
        public void TheModeChoosesTheSubOptionImagesAndWhetherTheGapApplies()
        {
            using (CS_Part_to_part_fitting_Net_j003 form = new CS_Part_to_part_fitting_Net_j003())
            {
                ImageListComboBox mode = Field<ImageListComboBox>(form, "imageComboBoxWeldTypeFlange");
                ImageListComboBox subOption = Field<ImageListComboBox>(form, "imageComboBoxStiffness");
                TextBox gap = Field<TextBox>(form, "textBoxDistanceFlange");

                mode.SelectedIndex = 4;
                Assert.Same(Field<ImageList>(form, "imageListStiffness4"), subOption.ImageList);
                Assert.Equal(2, subOption.ImageList.Images.Count);
                Assert.True(gap.Enabled);

                mode.SelectedIndex = 5;
                Assert.Same(Field<ImageList>(form, "imageListStiffness5"), subOption.ImageList);
                Assert.Equal(4, subOption.ImageList.Images.Count);
                Assert.False(gap.Enabled);
            }
        }
    }
}
