using LorbeTec.Utils;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace LorbeTec.Tests
{
    public class ShapeManagerTests
    {
        [Fact]
        public void DistributeHorizontallyChainsFromTheFirstShapesRightEdge()
        {
            Application app = new Application();
            Slide slide = app.Presentations.Add().Slides.Add(1);
            Shape first = slide.Shapes.AddTextbox(40, 100, 120, 60);
            Shape second = slide.Shapes.AddTextbox(400, 200, 80, 60);
            Shape third = slide.Shapes.AddTextbox(250, 300, 100, 60);
            new ThisAddIn(app);
            slide.Shapes.Range().Select();

            ShapeManager.DistributeHorizontally(app.ActiveWindow.Selection, 10);

            Assert.Equal(new[] { 40f, 170f, 260f }, new[] { first.Left, second.Left, third.Left });
            Assert.Equal(new[] { 100f, 200f, 300f }, new[] { first.Top, second.Top, third.Top });
        }
    }
}
