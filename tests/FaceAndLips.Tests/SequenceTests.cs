/*
 * Drives a shown main form with a model opened through its sequence and wave panels. It adds
 * blocks by hot key and by simulated drag and drop, and moves, reshapes and selects them by
 * calling the protected mouse handlers. It also slices blocks through the corner menu and copies,
 * cuts and pastes them. Positions are checked in frames, with keyframe X divided by the zoom.
 * xUnit builds a new instance for each test, so every test starts from a fresh form, which Dispose
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace FaceAndLips.Tests
{
    public class SequenceTests : IDisposable
    {
        private readonly MainForm form = new MainForm();
        private readonly SequencePanel sequence;
        private readonly WavePanel wave;

        public SequenceTests()
        {
            // The form is shown before the model is opened, and the single sequence and wave
            // panels are then found among its controls.
            form.Show();
            form.OpenModel(ModelFiles.WritePmx());
            sequence = ModelTests.Find<SequencePanel>(form).Single();
            wave = ModelTests.Find<WavePanel>(form).Single();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        private static void Mouse(Control control, string what, MouseButtons button, int x, int y)
        {
            // Reflection calls Control's protected OnMouseDown, OnMouseMove or OnMouseUp, so the
            // panel's own handlers run without real input. Each call passes one click and a wheel
            // delta of zero.
            typeof(Control).GetMethod("OnMouse" + what, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }

        private static void Drag(TrackPanel panel, int x0, int y0, int x1, int y1)
        {
            // A down, one move and an up at the end point. When the start and end points match,
            // this acts as a plain click.
            Mouse(panel, "Down", MouseButtons.Left, x0, y0);
            Mouse(panel, "Move", MouseButtons.None, x1, y1);
            Mouse(panel, "Up", MouseButtons.Left, x1, y1);
        }

        // Frames of a block's keyframes at zoom 1, with their weights.
        private static int[] Frames(TrackItem item, float zoom)
        {
            // For example, a keyframe at X 62 under zoom 2 maps to frame 31.
            return item.Keyframes.SelectMany(p => new[] { (int)Math.Round(p.X / zoom), p.Y }).ToArray();
        }

        private TrackItem AddVowel(int marker)
        {
            // The hot key adds a block at the marker and leaves it as the only selected item,
            // which is what this method returns.
            wave.MarkerPosition = marker;
            Assert.True(form.HotKey("A"));
            return sequence.selectedItems.Single();
        }

        [Fact]
        public void BlocksAreAddedByHotKeyAndByDrop()
        {
            TrackItem vowel = AddVowel(30);
            Assert.Same(sequence.Panels[0], vowel.Parent);
            Assert.Equal("あ", vowel.ItemName);
            // The block starts at the marker (frame 30) and uses the default shape: width 15,
            // corners at 5 and 10, both at weight 100.
            Assert.Equal(new[] { 30, 0, 35, 100, 40, 100, 45, 0 }, Frames(vowel, 1F));

            TrackPanel track = sequence.Panels[2];
            TrackItemButton button = ModelTests.Find<TrackItemButton>(form).First(b => b.ItemName == "まばたき");
            // DragEventArgs carries screen coordinates, so the track point (100, 30) is converted
            // before the event is raised.
            Point screen = track.PointToScreen(new Point(100, 30));
            // Drag-over creates a temporary preview block. The drop replaces it with a real block
            // at X 100 and selects only that block.
            form.sequence_TrackDragOver(track, new DragEventArgs(new DataObject(button), 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.None));
            Assert.NotNull(track.tempItem);
            form.sequence_TrackDragDrop(track, new DragEventArgs(new DataObject(button), 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.None));
            Assert.Null(track.tempItem);
            TrackItem dropped = track.Items.Single();
            Assert.Equal(new[] { "まばたき", "blink" }, new[] { dropped.ItemName, dropped.EnglishName });
            Assert.Equal(100, dropped.Location.X);
            Assert.Equal(new[] { dropped }, sequence.selectedItems);
        }

        [Fact]
        public void PlainLettersLeaveTheMenusShut()
        {
            MethodInfo mnemonic = typeof(Control).GetMethod("ProcessMnemonic", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (char key in "efx")
            {
                // ProcessMnemonic must return false for each plain letter, so none of them opens a
                // menu.
                Assert.False((bool)mnemonic.Invoke(form, new object[] { key }));
            }
            Assert.True(form.Visible);
            Assert.DoesNotContain(form.MainMenuStrip.Items.Cast<ToolStripMenuItem>(), m => m.DropDown.Visible);
        }

        [Fact]
        public void ClickAndRangeSelect()
        {
            TrackItem first = AddVowel(30), second = AddVowel(100);
            TrackPanel track = sequence.Panels[0];

            // A click at frame 37 falls inside the first block, which spans 30 to 45. The track
            // item range starts at that block.
            Drag(track, 37, 30, 37, 30);
            Assert.Equal(new[] { first }, sequence.selectedItems);
            Assert.Equal(30, wave.TrackItemRange.X);

            // a drag on empty track from frame 20 down to the next track and past the second block
            Drag(track, 20, 5, 101, 70);
            // The rectangle reaches frame 101, which is inside the second block at 100. The range
            // then runs from 30 to that block's end at 115.
            Assert.Equal(new[] { first, second }, sequence.selectedItems.OrderBy(i => i.Location.X));
            Assert.Equal(new[] { 30, 115 }, new[] { wave.TrackItemRange.Left, wave.TrackItemRange.Right });

            // a click on empty track clears
            Drag(track, 300, 30, 300, 30);
            Assert.Empty(sequence.selectedItems);
        }

        [Fact]
        public void SelectedBlocksMoveAlongAndAcrossTracks()
        {
            TrackItem item = AddVowel(30);
            // Dragging the selected block by 10 frames moves it from 30 to 40. Dropping it lower,
            // at y 90, puts it on the second track.
            Drag(sequence.Panels[0], 37, 30, 47, 90);
            Assert.Equal(40, item.Location.X);
            Assert.Same(sequence.Panels[1], item.Parent);
            Assert.Equal(new[] { item }, sequence.Panels[1].Items);

            // not before the start
            Drag(sequence.Panels[1], 47, 30, 0, 30);
            // Moving the block from 40 by -47 frames would pass frame 0, so it stops at 0.
            Assert.Equal(0, item.Location.X);
        }

        [Fact]
        public void CornersAndEndsReshape()
        {
            TrackItem item = AddVowel(30);
            TrackPanel track = sequence.Panels[0];

            // inner corner (frame 35, weight 100): 2 frames right, half down; kept before the next corner
            Drag(track, 35, 8, 37, 33);
            // The corner moves to frame 37 at weight 50.
            Assert.Equal(new[] { 30, 0, 37, 50, 40, 100, 45, 0 }, Frames(item, 1F));
            Drag(track, 37, 33, 60, 0);
            // Asked to go to frame 60, the corner stops at the next corner, frame 40; y 0 gives
            // weight 100.
            Assert.Equal(new[] { 30, 0, 40, 100, 40, 100, 45, 0 }, Frames(item, 1F));

            // right end from 45 to 60 scales the block with its left end fixed
            Drag(track, 45, 58, 60, 58);
            // The length doubles from 15 to 30, so the corners at offset 10 go to 30 + 10 × 2 =
            // 50.
            Assert.Equal(new[] { 30, 0, 50, 100, 50, 100, 60, 0 }, Frames(item, 1F));
            // left end from 30 to 45 keeps the right end
            Drag(track, 30, 58, 45, 58);
            // With the right end fixed at 60, the length halves from 30 to 15, so each corner goes
            // to 60 - 10 × 0.5 = 55.
            Assert.Equal(new[] { 45, 0, 55, 100, 55, 100, 60, 0 }, Frames(item, 1F));
        }

        [Fact]
        public void CornerMenuSlicesAndDeletes()
        {
            TrackItem item = AddVowel(30);
            TrackPanel track = sequence.Panels[0];
            // The corner menu is a private field, so it is read by reflection. Item 0 deletes the
            // corner and item 1 slices there.
            ContextMenuStrip menu = (ContextMenuStrip)typeof(SequencePanel).GetField("keyframeContextMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sequence);

            // slice at the corner of frame 40
            Mouse(track, "Down", MouseButtons.Right, 40, 8);
            menu.Items[1].PerformClick();
            Assert.Equal(2, track.Items.Count);
            // The slice splits the block at the corner, and both pieces keep the shared keyframe
            // (40, 100).
            Assert.Equal(new[] { 30, 0, 35, 100, 40, 100 }, Frames(item, 1F));
            Assert.Equal(new[] { 40, 100, 45, 0 }, Frames(track.Items[1], 1F));

            // delete the corner of frame 35; the ends stay
            Mouse(track, "Down", MouseButtons.Right, 35, 8);
            menu.Items[0].PerformClick();
            Assert.Equal(new[] { 30, 0, 40, 100 }, Frames(item, 1F));
            Mouse(track, "Down", MouseButtons.Right, 30, 58);
            menu.Items[0].PerformClick();
            // Deleting an end keyframe leaves the block unchanged, so the block keeps its two
            // ends.
            Assert.Equal(2, item.Keyframes.Count);
        }

        [Fact]
        public void CopyPasteCutDeleteAndSelectAll()
        {
            TrackItem first = AddVowel(30), second = AddVowel(60);
            sequence.SelectAllItems();
            // Positions are copied relative to frame 20, so the blocks at 30 and 60 are stored at
            // offsets 10 and 40.
            sequence.CopySelectedItems(20);

            wave.MarkerPosition = 200;
            form.PasteItems();
            // Pasting at marker 200 puts the copies at 200 + 10 = 210 and 200 + 40 = 240, with
            // their shapes shifted along with them.
            Assert.Equal(new[] { 30, 60, 210, 240 }, sequence.Panels[0].Items.Select(i => i.Location.X));
            Assert.Equal(new[] { 210, 0, 215, 100, 220, 100, 225, 0 }, Frames(sequence.Panels[0].Items[2], 1F));

            sequence.ClearSelect(true);
            // With nothing selected, the cut and the delete leave all four blocks in place.
            sequence.CutSelectedItems(0);
            sequence.DeleteSelectedItem();
            Assert.Equal(4, sequence.Panels[0].Items.Count);

            sequence.AddSelectedItem(first);
            sequence.CutSelectedItems(0);
            Assert.Equal(new[] { 60, 210, 240 }, sequence.Panels[0].Items.Select(i => i.Location.X));
            wave.MarkerPosition = 0;
            form.PasteItems();
            // The cut block is pasted back at marker 0, which brings the count back to four.
            Assert.Equal(4, sequence.Panels[0].Items.Count);

            sequence.AddSelectedItem(second);
            sequence.DeleteSelectedItem();
            Assert.DoesNotContain(second, sequence.Panels[0].Items);
        }

        [Fact]
        public void ZoomKeepsFrames()
        {
            TrackItem item = AddVowel(31);
            form.SetZoom(0.5F);
            form.SetZoom(0.25F);
            // Position 31 × 0.25 = 7.75 is rounded to 8.
            Assert.Equal(8, item.Location.X);
            form.SetZoom(2F);
            // The result is 31 × 2 = 62 rather than 8 / 0.25 × 2 = 64, so zooming keeps frame
            // positions instead of rescaling rounded pixels.
            Assert.Equal(62, item.Location.X);
            Assert.Equal(new[] { 31, 0, 36, 100, 41, 100, 46, 0 }, Frames(item, 2F));
            // Both panels report the same sequence width, 3600 at zoom 2.
            Assert.Equal(3600, wave.SequenceWidth);
            Assert.Equal(wave.SequenceWidth, sequence.SequenceWidth);
        }
    }
}
