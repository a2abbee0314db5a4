/*
 * Builds a 640 by 400 window with an AdvancedProgressBar at position 50 in its top left and a
 * PropertyGrid docked on the right. Main then runs the window's message loop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AdvancedProgressBarControl
{
    // Hosts one bar beside a property grid that changes it while it runs.
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form MainForm = new Form();
            MainForm.Text = "AdvancedProgressBar example";
            MainForm.ClientSize = new Size(640, 400);

            AdvancedProgressBar Bar = new AdvancedProgressBar();
            Bar.Location = new Point(20, 20);
            Bar.Size = new Size(300, 120);
            Bar.Position = 50;

            PropertyGrid Grid = new PropertyGrid();
            Grid.Dock = DockStyle.Right;
            Grid.Width = 280;
            // With the bar as SelectedObject, the grid lists its public properties and writes each
            // edit straight to the live control.
            Grid.SelectedObject = Bar;

            MainForm.Controls.Add(Bar);
            MainForm.Controls.Add(Grid);
            Application.Run(MainForm);
        }
    }
}
