/*
 * Checks that ShapeArranger places shapes by absolute offsets from the slide's top-left corner:
 * one shape at the given distance, or every shape on a slide stepped by it in collection order.
 */
using LorbeTec.Utils;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace LorbeTec.Tests
{
    public class ShapeArrangerTests
    {
        [Fact]
        public void ArrangeShapePlacesTheShapeAtTheDistanceFromTheSlideEdge()
        {
            Slide slide = Host.Start().First();
            Shape reference = slide.Box(200, 200, 50, 50);
            Shape shape = slide.Box(10, 20, 50, 50);

            ShapeArranger.ArrangeShape(reference, shape, "Horizontal", 80);
            ShapeArranger.ArrangeShape(reference, shape, "vertical", 30);
            // An unknown direction leaves the shape where it is, and direction names match in any
            // case. The reference box at 200, 200 plays no part in the result.
            ShapeArranger.ArrangeShape(reference, shape, "diagonal", 99);

            Assert.Equal(new[] { 80f, 30f }, new[] { shape.Left, shape.Top });
        }

        [Fact]
        public void ArrangeShapesStepsEveryShapeByTheDistance()
        {
            Slide slide = Host.Start().First();
            Shape[] shapes = { slide.Box(300, 300, 50, 50), slide.Box(10, 10, 50, 50), slide.Box(90, 90, 50, 50) };

            // Each shape gets its index times the distance, in the order the shapes were added and
            // not sorted by position: the box at 300 goes to 0 and the one at 90 to 80.
            ShapeArranger.ArrangeShapes(slide.Shapes, "horizontal", 40);
            ShapeArranger.ArrangeShapes(slide.Shapes, "Vertical", 60);

            Assert.Equal(new[] { 0f, 40f, 80f }, System.Array.ConvertAll(shapes, shape => shape.Left));
            Assert.Equal(new[] { 0f, 60f, 120f }, System.Array.ConvertAll(shapes, shape => shape.Top));
        }
    }
}
