/*
 * Checks that the option form both shows and changes settings on the main form. SetOptionForm
 * loads the current settings into the form, and ApplyOptionForm copies edited values back. The
 * changed values then show up in the hot keys and in the shape of the next block. The second test
 * checks that the shape and weight inputs clamp what they are given.
 */
using System.Linq;
using Xunit;

namespace FaceAndLips.Tests
{
    public class OptionTests
    {
        [Fact]
        public void OptionsChangeTheNextBlock()
        {
            using (MainForm main = new MainForm())
            using (OptionForm form = new OptionForm())
            {
                main.SetOptionForm(form);
                Assert.Equal("A", form.aHotKeyComboBox.Text);
                Assert.Equal("X", form.playRangeHotKeyComboBox.Text);
                Assert.Equal("3", form.eyesVmdComboBox.Text);
                Assert.Equal(new[] { 15M, 5M, 10M }, new[] { form.widthNumericUpDown.Value, form.leftXNumericUpDown.Value, form.rightXNumericUpDown.Value });

                form.aHotKeyComboBox.Text = "K";
                // With the location set to "2", the next "あ" block lands on the second track
                // (Panels[1]) instead of the first.
                form.aVmdLocComboBox.Text = "2";
                form.widthNumericUpDown.Value = 20;
                form.leftXNumericUpDown.Value = 8;
                form.rightWeightNumericUpDown.Value = 40;
                main.ApplyOptionForm(form);

                Assert.False(main.HotKey("A"));
                Assert.True(main.HotKey("K"));
                TrackItem item = ModelTests.Find<SequencePanel>(main).Single().Panels[1].Items.Single();
                Assert.Equal("あ", item.ItemName);
                // Each block runs from frame 0 to the width, 20. Its corners are the left X (8) at
                // the default weight 100 and the unchanged right X (10) at the new right weight
                // 40.
                Assert.Equal(new[] { 0, 0, 8, 100, 10, 40, 20, 0 }, item.Keyframes.SelectMany(p => new[] { p.X, p.Y }));
            }
        }

        [Fact]
        public void ShapePanelKeepsCornersInTheWidthAndInOrder()
        {
            using (OptionForm form = new OptionForm())
            {
                // The left corner may not pass the right corner, whose default is 10, so 12
                // becomes 10.
                form.leftXNumericUpDown.Value = 12;
                Assert.Equal(10, form.leftXNumericUpDown.Value);
                // The width may not shrink below the right corner, so 6 becomes 10.
                form.widthNumericUpDown.Value = 6;
                Assert.Equal(10, form.widthNumericUpDown.Value);
                // The right corner may not pass the width, which is now 10, so 30 becomes 10.
                form.rightXNumericUpDown.Value = 30;
                Assert.Equal(10, form.rightXNumericUpDown.Value);
                form.leftXNumericUpDown.Value = 4;
                // With the left corner now at 4, the right corner cannot drop below it, so 2
                // becomes 4.
                form.rightXNumericUpDown.Value = 2;
                Assert.Equal(4, form.rightXNumericUpDown.Value);
            }
            TrackItemConfigPanel panel = new TrackItemConfigPanel();
            // Each weight setter returns its value clamped to 0 through 100.
            Assert.Equal(new[] { 100, 0, 100, 0 }, new[] { panel.SetItemWeight(150), panel.SetItemWeight(-1), panel.SetItemLeftWeight(101), panel.SetItemRightWeight(-5) });
        }
    }
}
