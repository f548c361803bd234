/*
 * Checks that each edge adjustment moves one edge by the amount while the opposite edge stays
 * fixed. Each centre adjustment moves both edges outward by the amount, so the centre stays put.
 * Every selected shape is changed the same way.
 */
using LorbeTec.Utils;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace LorbeTec.Tests
{
    public class ShapePositionAdjustmentUtilityTests
    {
        [Fact]
        public void EdgeAndCentreAdjustmentsKeepTheOppositeEdgeOrTheCentre()
        {
            Slide slide = Host.Start().First();
            Shape[] shapes = { slide.Box(100, 200, 50, 40), slide.Box(300, 400, 60, 20) };
            Selection selection = Host.Select(shapes);

            ShapePositionAdjustmentUtility.AdjustLeftEdge(selection, 10);
            Assert.Equal(new[] { 90f, 60f, 290f, 70f }, new[] { shapes[0].Left, shapes[0].Width, shapes[1].Left, shapes[1].Width });
            // A negative amount shrinks the shape: the right edge moves in by 5, so width 60
            // becomes 55 and Left stays 90.
            ShapePositionAdjustmentUtility.AdjustRightEdge(selection, -5);
            Assert.Equal(new[] { 90f, 55f, 290f, 65f }, new[] { shapes[0].Left, shapes[0].Width, shapes[1].Left, shapes[1].Width });
            ShapePositionAdjustmentUtility.AdjustCenterHorizontal(selection, 10);
            Assert.Equal(new[] { 80f, 75f, 280f, 85f }, new[] { shapes[0].Left, shapes[0].Width, shapes[1].Left, shapes[1].Width });

            ShapePositionAdjustmentUtility.AdjustTopEdge(selection, 10);
            Assert.Equal(new[] { 190f, 50f, 390f, 30f }, new[] { shapes[0].Top, shapes[0].Height, shapes[1].Top, shapes[1].Height });
            ShapePositionAdjustmentUtility.AdjustBottomEdge(selection, 5);
            Assert.Equal(new[] { 190f, 55f, 390f, 35f }, new[] { shapes[0].Top, shapes[0].Height, shapes[1].Top, shapes[1].Height });
            // A centre adjustment of −5 pulls both edges in: Top 190 becomes 195, and height 55
            // loses 10 to become 45.
            ShapePositionAdjustmentUtility.AdjustCenterVertical(selection, -5);
            Assert.Equal(new[] { 195f, 45f, 395f, 25f }, new[] { shapes[0].Top, shapes[0].Height, shapes[1].Top, shapes[1].Height });
        }
    }
}
