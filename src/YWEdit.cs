/*
 * A one-row input control that paints a caption, an edit box and gray detail text, shades itself
 * while the mouse is over it, and filters typing by mode. Hex mode accepts only hex digits and
 * turns lowercase into uppercase, Num mode accepts only decimal digits, and Str mode accepts
 * anything. OnPaint also lays out the text box on every repaint, so setters that change the
 * caption or detail text call Refresh. IntValue reads the text as a number capped at MaxValue, and
 * leaving the box in Num mode writes that capped value back. GetBytes reads the text as pairs of
 * hex digits.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ReaderOutputSetup
{
    /// <summary>
    /// Chooses the key filter in textBox1_KeyPress and the box width set by the EditMode setter;
    /// Str applies no filter.
    /// </summary>
    public enum YWEditMode
    {
        Str,
        Hex,
        Num
    }
    
    public class YWEdit : UserControl
    {
        Color cellcolor = Color.White;
        
        /// <summary>
        /// Changed only through MouseIn and MouseOut, which repaint only when the state actually
        /// flips.
        /// </summary>
        bool mousein = false;
        Color hovercolor = Color.SkyBlue;
        Color selectcolor = Color.DarkOrange;

        string detailtext = "";
        bool detailtextaftertext = false;
        Font detailtextfont = Control.DefaultFont;
        
        string caption = "";
        YWEditMode editmode = YWEditMode.Hex;
        /// <summary>
        /// Reaches textBox1.MaxLength only through the MaxChar setter.
        /// </summary>
        int maxchar = 12;
        int maxvalue = 100;
        
        private TextBox textBox1;
        private IContainer components = null;

        public YWEdit()
        {
            InitializeComponent();
            // Starts the box in the control's normal background so it blends in before any hover
            // or focus.
            textBox1.BackColor = this.BackColor;
        }
        
        public Color HoverColor
        {
            get{return hovercolor;}
            set{hovercolor = value;}
        }
        public Color SelectColor 
        {
            get{return selectcolor;}
            set{selectcolor = value;}
        }
        public string DetailText
        {
            get{return detailtext;}
            set{detailtext = value;this.Refresh();}
        }
        public bool DetailTextAfterText
        {
            get{return detailtextaftertext;}
            set{detailtextaftertext=value;}
        }
        public Font DetailTextFont
        {
            get{return detailtextfont;}
            set{detailtextfont=value;this.Refresh();}
        }
        public string Caption
        {
            get{return caption;}
            set{caption = value;this.Refresh();}
        }
        public string InText
        {
            get
            {
                return textBox1.Text;
            }
            set
            {
                textBox1.Text = value;
            }
            
        }
        public YWEditMode EditMode
        {
            get
            {
                return this.editmode;
            }
            set
            {
                editmode = value;
                // Num narrows the box to 40 pixels for short numbers, while Hex and Str use 164.
                if (editmode==YWEditMode.Hex)
                {
                    textBox1.Width = 164;
                }
                else if (editmode==YWEditMode.Num)
                {
                    textBox1.Width = 40;
                }
                else if (editmode==YWEditMode.Str)
                {
                    textBox1.Width = 164;
                }
                this.Refresh();
            }
        }
        public int MaxChar
        {
            get{return maxchar;}
            set{maxchar = value;textBox1.MaxLength = maxchar;}
        }
        public int MaxValue
        {
            get{return maxvalue;}
            set{maxvalue = value;}
        }
        public int IntValue
        {
            get
            {
                long rtn = 0;
                // A failed parse leaves rtn at 0. A long takes the digits that overflow an int,
                // so those are capped at MaxValue below too.
                long.TryParse(textBox1.Text.Trim(),out rtn);
                // Only the upper bound is enforced here; Num keystrokes allow only digits, so
                // typed input cannot be negative. Text below the int range still reads as 0.
                if (rtn>maxvalue)rtn=maxvalue;
                if (rtn<int.MinValue)rtn=0;
                // By this point text above the int range has been capped at maxvalue, which is an
                // int, so the cast fits; for example "99999999999" with MaxValue 100 returns 100.
                return (int)rtn;
            }
            set
            {
                // Outside Num mode the assigned value is ignored.
                if (editmode==YWEditMode.Num)textBox1.Text = value.ToString();
            }
        }
        /// <summary>
        /// Public so a parent can drive the hover look without real mouse events; the check stops
        /// repeated calls from repainting.
        /// </summary>
        public void MouseIn()
        {
            if (!mousein)
            {
                mousein = true;
                this.Refresh();
            }
        }
        public void MouseOut()
        {
            if (mousein)
            {
                mousein = false;
                this.Refresh();
            }
        }
        protected override void OnMouseEnter(EventArgs eventargs)
        {
            MouseIn();
            base.OnMouseEnter(eventargs);
        }
        protected override void OnMouseLeave(EventArgs eventargs)
        {
            MouseOut();
            base.OnMouseLeave(eventargs);
        }
        protected override void OnPaint(PaintEventArgs pevent)
        {
            Graphics dc = pevent.Graphics;
            Rectangle cellrect = this.ClientRectangle;
            cellcolor = this.BackColor;
            // The cell gets the hover color at alpha 125, while an unfocused box gets the full
            // hover color; a focused box keeps the color set in textBox1_Enter.
            if (mousein)
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(125,hovercolor)))
                {
                    dc.FillRectangle(brush, cellrect);
                }
                if (!textBox1.Focused)textBox1.BackColor = hovercolor;
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(this.BackColor))
                {
                    dc.FillRectangle(brush, cellrect);
                }
                if (!textBox1.Focused)textBox1.BackColor = this.BackColor;
            }
            dc.DrawString(caption, 
                this.Font, 
                Brushes.Black, 
                new PointF(5,5));
            SizeF size = dc.MeasureString(caption, this.Font);
            // The box sits 10 pixels right of the measured caption width, and because this runs
            // during painting a caption change only moves it after a repaint.
            textBox1.Left = (int)size.Width+10;
            textBox1.Top = 5;
            // Detail text starts 5 pixels past the box's right edge, so it follows any width
            // change made by EditMode.
            dc.DrawString(detailtext, 
                detailtextfont, 
                Brushes.Gray, 
                textBox1.Location.X+textBox1.Width+5,10);
            // The gray focus frame is inset by 1 pixel so it stays inside the client area.
            if (this.Focused)
            {
                Rectangle rect = cellrect;
                rect.Inflate(new Size(-1,-1));
                dc.DrawRectangle(Pens.Gray,
                    rect);
            }
        }

        private void textBox1_Enter(object sender, EventArgs e)
        {
            textBox1.BackColor = SystemColors.HighlightText;
        }

        private void textBox1_Leave(object sender, EventArgs e)
        {
            textBox1.BackColor = this.BackColor;
            // Round-tripping through IntValue normalizes the text; for example with MaxValue 100,
            // "007" becomes "7", "250" becomes "100" and an empty box becomes "0".
            if (editmode==YWEditMode.Num)this.IntValue=this.IntValue;//更新
        }

        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (editmode==YWEditMode.Hex)//HEX
            {
                // Backspace is the only non-digit key let through; any other character, control
                // characters included, is swallowed by setting Handled.
                if (
                    !(
                        (e.KeyChar >= '0' && e.KeyChar <= '9') ||
                        (e.KeyChar >= 'A' && e.KeyChar <= 'F') ||
                        (e.KeyChar >= 'a' && e.KeyChar <= 'f') ||
                        (e.KeyChar == (char)Keys.Back)
                     )
                    )
                {
                    e.Handled = true;
                }
                else
                {
                    if (
                        (e.KeyChar >= 'a' && e.KeyChar <= 'f')
                        )
                    {
                        // Shifts the letter into the uppercase range, so 'c' becomes 'C'.
                        e.KeyChar = Convert.ToChar(e.KeyChar - 'a' + 'A');
                    }
                }
            }
            else if (editmode==YWEditMode.Num)//NUM
            {
                if (
                    !(
                        (e.KeyChar >= '0' && e.KeyChar <= '9') ||
                        (e.KeyChar == (char)Keys.Back)
                     )
                    )
                {
                    e.Handled = true;
                }
            }
        }
        public byte[] GetBytes()
        {
            string txt = textBox1.Text;
            // An odd trailing character is ignored, so "ABC" yields one byte 0xAB; empty or
            // one-character text returns null.
            int cnt = txt.Length / 2;
            if (cnt == 0) return null;
            byte[] txtbytes = new byte[cnt];
            for (int i = 0; i < cnt; i++)
            {
                try
                {
                    // A pair that does not parse as hex leaves its byte at 0 and the loop goes on
                    // to the next pair.
                    txtbytes[i] = Convert.ToByte(txt.Substring(i * 2, 2), 16);
                }
                catch
                {

                }
            }
            return txtbytes;
        }

        /// <summary>
        /// Disposes the designer container before the base control releases itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the text box and wires its Enter, KeyPress and Leave handlers; its initial
        /// location is overwritten by OnPaint on the first repaint.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox1 = new TextBox();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = BorderStyle.None;
            this.textBox1.Location = new Point(81, 10);
            this.textBox1.Margin = new Padding(10, 10, 10, 10);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(164, 23);
            this.textBox1.TabIndex = 0;
            this.textBox1.Text = "FFFFFFFFFFFF";
            this.textBox1.Enter += new EventHandler(this.textBox1_Enter);
            this.textBox1.KeyPress += new KeyPressEventHandler(this.textBox1_KeyPress);
            this.textBox1.Leave += new EventHandler(this.textBox1_Leave);
            // 
            // YWEdit
            // 
            this.AutoScaleDimensions = new SizeF(10F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.textBox1);
            this.Font = new Font("宋体", 15F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new Padding(10, 10, 10, 10);
            this.Name = "YWEdit";
            this.Size = new Size(355, 40);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
