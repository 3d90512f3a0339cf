using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ZaltaLix.Biostatistics.WindowsForms;

namespace ZaltaLix.Biostatistics.Tests
{
    /// <summary>
    /// Drives the program as a user does: the main window's menu, the cells and their keys, the
    /// buttons, and the windows that open on the way (dialogs, messages, reports).
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Runs the test on a thread of its own, with the main window shown.
        /// </summary>
        public static void WithMainWindow(Action<MainForm> test)
        {
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    using (MainForm main = new MainForm())
                    {
                        main.Show();
                        test(main);
                    }
                }
                catch (Exception e) { failure = e; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            if (!thread.Join(TimeSpan.FromSeconds(60))) throw new TimeoutException("a window was left open");
            if (failure != null) throw new Exception(failure.Message, failure);
        }

        /// <summary>
        /// Does the action; each window that opens meanwhile, modal or not, goes to the next
        /// handler in turn. Waits until every handler has had its window.
        /// </summary>
        public static void Answer(Action action, params Action<Form>[] handlers)
        {
            HashSet<Form> known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            int next = 0;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !known.Contains(f));
                if (form == null || next >= handlers.Length) return;
                known.Add(form);
                handlers[next++](form);
            };
            timer.Start();
            try
            {
                action();
                DateTime end = DateTime.Now.AddSeconds(10);
                while (next < handlers.Length && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
            }
            finally { timer.Stop(); timer.Dispose(); }
            if (next < handlers.Length) throw new Exception("a window did not open");
        }

        /// <summary>
        /// Clicks a menu item of the main window.
        /// </summary>
        public static Form Menu(MainForm main, string item, params Action<Form>[] handlers)
        {
            ToolStripMenuItem tests = (ToolStripMenuItem)main.MainMenuStrip.Items[1];
            Answer(() => tests.DropDownItems.Cast<ToolStripItem>().First(i => i.Text.Replace("&", "") == item).PerformClick(), handlers);
            return main.ActiveMdiChild;
        }

        /// <summary>
        /// Handler of a dimensions dialog: types columns and rows and clicks OK.
        /// </summary>
        public static Action<Form> Dimensions(string columns, string rows, params Action<Form>[] after)
        {
            return form =>
            {
                TextBox[] boxes = form.Controls.OfType<TextBox>().ToArray();
                if (!boxes[0].ReadOnly) boxes[0].Text = columns;
                boxes[1].Text = rows;
                Answer(() => Button(form, "OK").PerformClick(), after);
            };
        }

        /// <summary>
        /// Handler of a report or a message: keeps what it says and closes it.
        /// </summary>
        public static Action<Form> Read(List<string> said)
        {
            return form =>
            {
                said.Add(form.Text + "\n" + (form is DescriptiveStatisticsReport ? form.Controls[0].Text : ""));
                form.Close();
            };
        }

        /// <summary>
        /// Handler of a file dialog: types the file's name and clicks its Open or Save button.
        /// </summary>
        public static Action<Form> File(string path, string button)
        {
            return form =>
            {
                form.Controls.OfType<ComboBox>().First(box => box.GetType() == typeof(ComboBox) && box.Text == "").Text = path;
                Button(form, button).PerformClick();
            };
        }

        public static Button Button(Control parent, string text)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is Button && control.Text == text) return (Button)control;
                Button inside = Button(control, text);
                if (inside != null) return inside;
            }
            return null;
        }

        public static NumericTextBox Cell(Form sheet, int column, int row)
        {
            FieldInfo cells = typeof(SpreadsheetForm).GetField("arrayNumericTextBoxes", BindingFlags.NonPublic | BindingFlags.Instance);
            return (NumericTextBox)((NumericTextBox[,])cells.GetValue(sheet))[column, row];
        }

        /// <summary>
        /// Presses a key in a cell.
        /// </summary>
        public static void Press(NumericTextBox cell, Keys key)
        {
            MethodInfo onKeyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);
            onKeyDown.Invoke(cell, new object[] { new KeyEventArgs(key) });
        }

        /// <summary>
        /// Types the columns into the sheet from cell [0, 0]: each value then Enter, and Right
        /// from the top of a column to begin the next.
        /// </summary>
        public static void Type(Form sheet, params string[][] columns)
        {
            for (int column = 0; column < columns.Length; column++)
            {
                if (column > 0) Press(Cell(sheet, column - 1, 0), Keys.Right);
                for (int row = 0; row < columns[column].Length; row++)
                {
                    NumericTextBox cell = Cell(sheet, column, row);
                    cell.Text = columns[column][row];
                    if (row < columns[column].Length - 1) Press(cell, Keys.Enter);
                }
            }
        }

        public static string[] Values(string line) { return line.Split(' '); }

        /// <summary>
        /// Clicks Calculate and reads what opens.
        /// </summary>
        public static string Calculate(Form sheet)
        {
            List<string> said = new List<string>();
            Answer(() => Button(sheet, "Calculate").PerformClick(), Read(said));
            return said[0];
        }
    }
}
