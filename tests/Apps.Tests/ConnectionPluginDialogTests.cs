/*
 * Opens the j003 dialog and reaches its private controls by reflection. One test checks that
 * values applied in one instance appear when the next instance is shown. The other checks that the
 * weld-type mode swaps the stiffness box's image list and enables or disables the gap box.
 */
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
            // Reads a private instance field by name; a wrong name makes GetField return null and
            // the call throw.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void TheDialogOpensAgainWithTheModeAndSubOptionApplied()
        {
            // The sub-option is set before the mode that gives it its images.
            using (CS_Part_to_part_fitting_Net_j003 form = new CS_Part_to_part_fitting_Net_j003())
            {
                form.Show();
                Field<ImageListComboBox>(form, "imageComboBoxWeldTypeFlange").SelectedIndex = 4;
                Field<ImageListComboBox>(form, "imageComboBoxStiffness").SelectedIndex = 1;
                // Clicking Apply stores the current choices, and the second form shows them when
                // it is displayed.
                Field<Control>(form, "okApplyModifyGetOnOffCancel1").Controls[0].Controls.OfType<Button>().First(b => b.Text == "Apply").PerformClick();
            }
            using (CS_Part_to_part_fitting_Net_j003 form = new CS_Part_to_part_fitting_Net_j003())
            {
                form.Show();
                Assert.Equal(4, Field<ImageListComboBox>(form, "imageComboBoxWeldTypeFlange").SelectedIndex);
                Assert.Equal(1, Field<ImageListComboBox>(form, "imageComboBoxStiffness").SelectedIndex);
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

                // The form is never shown here, so the image list and gap state change on
                // SelectedIndex alone: mode 4 gives two images with the gap enabled, and mode 5
                // gives four with it disabled.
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
