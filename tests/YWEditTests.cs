/*
 * Unit tests that drive a YWEdit through the events of its inner TextBox and check the results.
 * The tests cover key filtering in each mode, the MaxValue clamp on leave, box widths, the typing
 * limit, and the layout of the painted caption and hint. Other tests check the hover and focus
 * colours and how GetBytes and IntValue handle odd or invalid text. Events are raised by calling
 * the TextBox's protected On* methods through reflection. The control's own handlers therefore run
 * as they would during real typing, without any window input.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ReaderOutputSetup.Tests
{
    public class YWEditTests
    {
        // The inner TextBox is the control's only child; its protected On* methods raise the
        // real events that YWEdit handles.
        static TextBox Box(YWEdit edit)
        {
            return (TextBox)edit.Controls[0];
        }

        static void Raise(TextBox box, string method, object args)
        {
            // The lookup is done on Control because it declares these protected virtual methods,
            // and Invoke dispatches to the TextBox's own implementation.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(box, new object[] { args });
        }

        static KeyPressEventArgs Press(YWEdit edit, char key)
        {
            // The handler may set Handled or rewrite KeyChar on this object, so the same instance
            // is returned for the caller to inspect.
            KeyPressEventArgs e = new KeyPressEventArgs(key);
            Raise(Box(edit), "OnKeyPress", e);
            return e;
        }

        static YWEdit Edit(YWEditMode mode)
        {
            YWEdit edit = new YWEdit();
            edit.EditMode = mode;
            return edit;
        }

        [Fact]
        public void HexPassesHexDigitsInUpperCaseAndReadsBytes()
        {
            YWEdit edit = Edit(YWEditMode.Hex);
            // The two strings pair up by index, so 'a' is expected to come back as 'A', while the
            // backspace passes unchanged.
            string keys = "09AFaf\b", passed = "09AFAF\b";
            for (int i = 0; i < keys.Length; i++)
            {
                KeyPressEventArgs e = Press(edit, keys[i]);
                Assert.False(e.Handled);
                Assert.Equal(passed[i], e.KeyChar);
            }
            // A Handled press is one the box swallows, so each of these non-hex keys must never
            // reach the text.
            foreach (char key in "gG-z ")
            {
                Assert.True(Press(edit, key).Handled);
            }
            edit.InText = "0A1B";
            // Pairs of digits become bytes, so "0A1B" reads as 0x0A then 0x1B.
            Assert.Equal(new byte[] { 0x0A, 0x1B }, edit.GetBytes());
        }

        [Fact]
        public void NumPassesDigitsOnlyAndClampsOnLeave()
        {
            YWEdit edit = Edit(YWEditMode.Num);
            Assert.False(Press(edit, '7').Handled);
            Assert.False(Press(edit, '\b').Handled);
            foreach (char key in "aA-.")
            {
                Assert.True(Press(edit, key).Handled);
            }
            edit.MaxValue = 30;
            edit.InText = "99";
            // On leave, 99 is above MaxValue 30 and is written back as "30".
            Raise(Box(edit), "OnLeave", EventArgs.Empty);
            Assert.Equal("30", edit.InText);
            // The numeric box is expected to be narrower than the boxes in both other modes.
            Assert.True(Box(edit).Width < Box(Edit(YWEditMode.Hex)).Width);
            Assert.True(Box(edit).Width < Box(Edit(YWEditMode.Str)).Width);
        }

        [Fact]
        public void StrPassesAnyKeyUntouched()
        {
            YWEdit edit = Edit(YWEditMode.Str);
            foreach (char key in "aZ-! ")
            {
                KeyPressEventArgs e = Press(edit, key);
                Assert.False(e.Handled);
                Assert.Equal(key, e.KeyChar);
            }
            // Writing straight to the inner box shows that InText reads the box's text back
            // unchanged.
            Box(edit).Text = "Gate 1!";
            Assert.Equal("Gate 1!", edit.InText);
        }

        [Fact]
        public void MaxCharSetsTheTypingLimit()
        {
            YWEdit edit = new YWEdit();
            edit.MaxChar = 6;
            Assert.Equal(6, Box(edit).MaxLength);
        }

        [Fact]
        public void PaintPlacesTheBoxAfterTheCaptionAndTheHintAfterTheBox()
        {
            YWEdit edit = Edit(YWEditMode.Num);
            edit.Caption = "Power";
            edit.DetailText = "dBm";
            // The bitmap matches the control's size, so every painted pixel can be checked.
            using (Bitmap bitmap = new Bitmap(edit.Width, edit.Height))
            {
                edit.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    // The box must start 10 pixels after the truncated caption width; a caption
                    // measuring 31.7 gives a Left of 41.
                    Assert.Equal((int)g.MeasureString("Power", edit.Font).Width + 10, Box(edit).Left);
                }
                int drawn = 0;
                // Any pixel right of the box that differs from the control's background is taken
                // as proof that the hint text was drawn.
                for (int x = Box(edit).Right; x < bitmap.Width; x++)
                {
                    for (int y = 0; y < bitmap.Height; y++)
                    {
                        if (bitmap.GetPixel(x, y).ToArgb() != edit.BackColor.ToArgb()) drawn++;
                    }
                }
                Assert.True(drawn > 0);
            }
        }

        [Fact]
        public void HoverColoursTheBoxAndMouseOutRestoresIt()
        {
            using (Form form = new Form())
            {
                YWEdit edit = new YWEdit();
                edit.HoverColor = Color.Khaki;
                // The button takes the first focus, so the box shows its unfocused colours.
                form.Controls.Add(new Button());
                form.Controls.Add(edit);
                // Showing the form creates the control handles, so the colour changes apply to
                // live controls.
                form.Show();
                edit.MouseIn();
                Assert.Equal(Color.Khaki, Box(edit).BackColor);
                edit.MouseOut();
                Assert.Equal(edit.BackColor, Box(edit).BackColor);
            }
        }

        [Fact]
        public void EnteringTheBoxHighlightsItAndLeavingRestoresIt()
        {
            YWEdit edit = new YWEdit();
            // On entry the box takes the system highlight-text colour as its background.
            Raise(Box(edit), "OnEnter", EventArgs.Empty);
            Assert.Equal(SystemColors.HighlightText, Box(edit).BackColor);
            Raise(Box(edit), "OnLeave", EventArgs.Empty);
            Assert.Equal(edit.BackColor, Box(edit).BackColor);
        }

        [Fact]
        public void GetBytesEdgeCases()
        {
            YWEdit edit = new YWEdit();
            edit.InText = "7";
            // A single character yields null rather than an empty array.
            Assert.Null(edit.GetBytes());
            edit.InText = "ZZ1B";
            // A pair that is not hex, such as "ZZ", is read as 0x00 instead of failing.
            Assert.Equal(new byte[] { 0x00, 0x1B }, edit.GetBytes());
            edit.InText = "ABC";
            // With three characters the unpaired last digit is dropped, in contrast to the null
            // returned for one.
            Assert.Equal(new byte[] { 0xAB }, edit.GetBytes());
        }

        [Fact]
        public void IntValueEdgeCases()
        {
            YWEdit edit = Edit(YWEditMode.Num);
            edit.InText = "";
            Assert.Equal(0, edit.IntValue);
            edit.InText = "9x9";
            // Empty text and text that is not a number both read as 0.
            Assert.Equal(0, edit.IntValue);
            YWEdit hex = Edit(YWEditMode.Hex);
            hex.InText = "0A1B";
            // In hex mode, setting IntValue leaves the existing text as it is.
            hex.IntValue = 5;
            Assert.Equal("0A1B", hex.InText);
        }
    }
}
