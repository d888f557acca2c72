/*
 * A demonstration form that places three YWEdit fields, one each in hex, numeric and free-text
 * mode, above a Read button. Clicking the button reads each field through its matching accessor:
 * GetBytes for the hex field, IntValue for the numeric one and InText for the text one. It joins
 * the three results into one line, shows it in a label and writes it to the console.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ReaderOutputSetup.Example
{
    // Hosts one YWEdit of each mode and prints what the readers return.
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Visual styles have to be switched on before any control is created, so this call
            // comes before the form is built.
            Application.EnableVisualStyles();
            Form form = new Form();
            form.Text = "YWEdit example";
            form.ClientSize = new Size(380, 230);

            YWEdit id = new YWEdit();
            id.Caption = "ID";
            id.EditMode = YWEditMode.Hex;
            // With twelve hex digits typed, GetBytes reads them in pairs and returns six bytes.
            id.MaxChar = 12;
            id.Location = new Point(10, 10);

            YWEdit power = new YWEdit();
            power.Caption = "Power";
            power.EditMode = YWEditMode.Num;
            power.MaxValue = 30;
            power.DetailText = "dBm";
            power.IntValue = 20;
            power.Location = new Point(10, 55);

            YWEdit name = new YWEdit();
            name.Caption = "Name";
            name.EditMode = YWEditMode.Str;
            name.Location = new Point(10, 100);

            Button read = new Button();
            read.Text = "Read";
            read.Location = new Point(10, 150);

            Label result = new Label();
            result.AutoSize = true;
            result.Location = new Point(10, 185);

            read.Click += delegate
            {
                // GetBytes can return null, for example for a single typed digit, so the null case
                // is printed as text.
                byte[] bytes = id.GetBytes();
                // BitConverter joins the bytes with hyphens, so { 0x0A, 0x1B } prints as 0A-1B.
                string line = "ID=" + (bytes == null ? "null" : BitConverter.ToString(bytes))
                    + " Power=" + power.IntValue + " Name=" + name.InText;
                result.Text = line;
                Console.WriteLine(line);
            };

            form.Controls.AddRange(new Control[] { id, power, name, read, result });
            // Run blocks until the form is closed.
            Application.Run(form);
        }
    }
}
