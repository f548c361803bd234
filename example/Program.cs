using System;
using LorbeTec;
using LorbeTec.Utils;
using Microsoft.Office.Interop.PowerPoint;

namespace Example
{
    // PowerPoint's part, played on its stand-in: one slide with three text boxes, the add-in
    // started, the boxes selected, and the add-in's horizontal distribution run as a click would.
    internal class Program
    {
        private static void Main()
        {
            Application app = new Application();
            Slide slide = app.Presentations.Add().Slides.Add(1);
            slide.Shapes.AddTextbox(40, 100, 120, 60).TextFrame.TextRange.Text = "甲";
            slide.Shapes.AddTextbox(400, 200, 80, 60).TextFrame.TextRange.Text = "乙";
            slide.Shapes.AddTextbox(250, 300, 100, 60).TextFrame.TextRange.Text = "丙";

            new ThisAddIn(app);
            slide.Shapes.Range().Select();
            Selection selection = app.ActiveWindow.Selection;

            Print("before", selection);
            ShapeManager.DistributeHorizontally(selection, 10);
            Print("after", selection);
        }

        private static void Print(string title, Selection selection)
        {
            Console.WriteLine(title + ":");
            foreach (Shape shape in selection.ShapeRange)
                Console.WriteLine("  " + shape.TextFrame.TextRange.Text + "  Left = " + shape.Left + "  Width = " + shape.Width);
        }
    }
}
