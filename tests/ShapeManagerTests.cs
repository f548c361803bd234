/*
 * Checks ShapeManager's selection-based operations on live slides: each test adds boxes, selects
 * them through Host.Select, runs one operation and asserts positions, sizes or texts. Results
 * follow selection order rather than slide position, since the first selected shape sets the size,
 * the alignment anchor or the start of a chain. Two-shape jobs pick the larger shape, change only
 * the other, and refuse a three-shape selection with a message.
 */
using System.Linq;
using LorbeTec.Utils;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace LorbeTec.Tests
{
    public class ShapeManagerTests
    {
        private static float[] Lefts(params Shape[] shapes)
        {
            return shapes.Select(shape => shape.Left).ToArray();
        }

        private static float[] Tops(params Shape[] shapes)
        {
            return shapes.Select(shape => shape.Top).ToArray();
        }

        private static float[] Bounds(Shape shape)
        {
            return new[] { shape.Left, shape.Top, shape.Width, shape.Height };
        }

        [Fact]
        public void RearrangeShapesHandsTheSortedSlotsOutInSelectionOrder()
        {
            Slide slide = Host.Start().First();
            Shape[] shapes = { slide.Box(300, 10, 50, 50), slide.Box(100, 30, 50, 50), slide.Box(200, 20, 50, 50) };
            Selection selection = Host.Select(shapes);

            // With true the slots are sorted by Left and each shape takes a whole Left/Top pair,
            // so the first selected box lands on (100, 30), the old spot of the second.
            ShapeManager.RearrangeShapes(selection, true);
            Assert.Equal(new[] { 100f, 200f, 300f }, Lefts(shapes));
            Assert.Equal(new[] { 30f, 20f, 10f }, Tops(shapes));

            // With false the current slots (100,30), (200,20), (300,10) are sorted by Top and
            // handed out again in selection order, which reverses them.
            ShapeManager.RearrangeShapes(selection, false);
            Assert.Equal(new[] { 10f, 20f, 30f }, Tops(shapes));
            Assert.Equal(new[] { 300f, 200f, 100f }, Lefts(shapes));
        }

        [Fact]
        public void TextFrameAutoSizeSetsEverySelectedShape()
        {
            Slide slide = Host.Start().First();
            Shape[] shapes = { slide.Box(0, 0, 50, 50), slide.Box(0, 0, 50, 50) };

            ShapeManager.TextFrameAutoSize(Host.Select(shapes), MsoAutoSize.msoAutoSizeShapeToFitText);

            Assert.All(shapes, shape => Assert.Equal(MsoAutoSize.msoAutoSizeShapeToFitText, shape.TextFrame2.AutoSize));
        }

        [Fact]
        public void ConcatenateTextJoinsSideBySideOnASpaceAndStackedOnAnyOtherSeparator()
        {
            Slide slide = Host.Start().First();
            Shape first = slide.Box(0, 0, 100, 20, "甲");
            // With the default separator, a space, the texts join in selection order and the other
            // shapes are removed. Widths add up to 100 + 80 + 60 = 240, and the first shape keeps
            // its own height of 20.
            ShapeManager.ConcatenateTextAndReplaceFirstShape(Host.Select(first, slide.Box(0, 0, 80, 30, "乙"), slide.Box(0, 0, 60, 40, "丙")));
            Assert.Equal(new[] { "甲 乙 丙" }, slide.Texts());
            Assert.Equal(new[] { 240f, 20f }, new[] { first.Width, first.Height });

            // Any other separator stacks the texts instead: the width stays 240 and the heights
            // add, 20 + 30 = 50.
            ShapeManager.ConcatenateTextAndReplaceFirstShape(Host.Select(first, slide.Box(0, 0, 80, 30, "丁")), "\r");
            Assert.Equal(new[] { "甲 乙 丙\r丁" }, slide.Texts());
            Assert.Equal(new[] { 240f, 50f }, new[] { first.Width, first.Height });

            // A lone selected shape has nothing to join, so its text is left as it was.
            ShapeManager.ConcatenateTextAndReplaceFirstShape(Host.Select(first));
            Assert.Equal(new[] { "甲 乙 丙\r丁" }, slide.Texts());
        }

        [Fact]
        public void UngroupShapesFreesEachSelectedGroup()
        {
            Slide slide = Host.Start().First();
            Shape one = slide.Shapes.Range(new[] { slide.Box(0, 0, 10, 10, "a").Name, slide.Box(0, 0, 10, 10, "b").Name }).Group();
            Shape two = slide.Shapes.Range(new[] { slide.Box(0, 0, 10, 10, "c").Name, slide.Box(0, 0, 10, 10, "d").Name }).Group();
            Selection selection = Host.Select(one, slide.Box(0, 0, 10, 10, "e"), two);

            // Only groups are ungrouped; the plain box e is kept as it is.
            ShapeManager.UngroupShapes(selection);

            Assert.Equal(new[] { "a", "b", "c", "d", "e" }, slide.Texts());
            // Afterwards the selection holds the members of the last selected group, not every
            // freed shape.
            Assert.Equal(new[] { "c", "d" }, selection.ShapeRange.Cast<Shape>().Select(shape => shape.TextFrame.TextRange.Text));
        }

        [Fact]
        public void AdaptShapesByMarginFitsTheSmallShapeInsideTheLargeOneByType()
        {
            Slide slide = Host.Start().First();
            Shape large = slide.Box(100, 100, 200, 120);
            Shape small = slide.Box(0, 0, 50, 30);
            // Small is selected first here, so the larger shape is found by size, not by order.
            Selection selection = Host.Select(small, large);

            ShapeManager.AdaptShapesByMargin(selection, 10, "diagonal");
            Assert.Equal(new[] { 0f, 0f, 50f, 30f }, Bounds(small));
            // With the width type, Left becomes 100 + 10 and Width 200 − 2 × 10 = 180. Top becomes
            // 220 − 10 − 30 = 180, putting the bottom edge 10 pt above the large shape's bottom,
            // and the height stays 30.
            ShapeManager.AdaptShapesByMargin(selection, 10, "width");
            Assert.Equal(new[] { 110f, 180f, 180f, 30f }, Bounds(small));
            // With the height type, Top becomes 100 + 10 and Height 120 − 2 × 10 = 100, while Left
            // and Width keep the values from the previous call.
            ShapeManager.AdaptShapesByMargin(selection, 10, "height");
            Assert.Equal(new[] { 110f, 110f, 180f, 100f }, Bounds(small));
            small.Width = 50;
            // The default type fits both axes, restoring the width of 50 to 180.
            ShapeManager.AdaptShapesByMargin(selection, 10);
            Assert.Equal(new[] { 110f, 110f, 180f, 100f }, Bounds(small));
            Assert.Equal(new[] { 100f, 100f, 200f, 120f }, Bounds(large));
        }

        [Fact]
        public void AdaptShapesByMarginTakesTheSecondShapeAsLargerOnATie()
        {
            Slide slide = Host.Start().First();
            Shape first = slide.Box(0, 0, 100, 40.5f);
            Shape second = slide.Box(200, 0, 50, 81);

            // Both areas are 4050 (100 × 40.5 and 50 × 81), and the second shape is taken as
            // larger. The first is fitted as Left 200 + 5, Width 50 − 10 and Top 81 − 5 − 40.5 =
            // 35.5.
            ShapeManager.AdaptShapesWidthByMargin(Host.Select(first, second), 5);

            Assert.Equal(new[] { 205f, 35.5f, 40f, 40.5f }, Bounds(first));
            Assert.Equal(new[] { 200f, 0f, 50f, 81f }, Bounds(second));
        }

        [Fact]
        public void AdaptShapesByScaleSizesTheSmallShapeAsAShareOfTheLargeOne()
        {
            Slide slide = Host.Start().First();
            Shape small = slide.Box(10, 10, 50, 30);
            Selection selection = Host.Select(slide.Box(100, 100, 200, 120), small);

            // The small shape becomes the factor times the large one, 200 × 0.5 = 100 and 120 ×
            // 0.5 = 60. It keeps its Left and Top, even though it is selected second.
            ShapeManager.AdaptShapesWidthByScale(selection, 0.5f);
            ShapeManager.AdaptShapesHeightByScale(selection, 0.5f);

            Assert.Equal(new[] { 10f, 10f, 100f, 60f }, Bounds(small));
        }

        [Fact]
        public void AlignCenterCentresOneShapeOnTheSlideAndSeveralOnTheFirst()
        {
            Slide slide = Host.Start().First();
            Shape one = slide.Box(10, 10, 100, 40);
            // A lone shape is centred on the slide: (960 − 100) / 2 = 430 and (540 − 40) / 2 =
            // 250.
            ShapeManager.AlignHorizontallyCenter(Host.Select(one));
            ShapeManager.AlignVerticallyCenter(Host.Select(one));
            Assert.Equal(new[] { 430f, 250f }, new[] { one.Left, one.Top });

            Shape other = slide.Box(0, 0, 20, 10);
            // With several shapes the first stays put and the others centre on it: 430 + (100 −
            // 20) / 2 = 470 and 250 + (40 − 10) / 2 = 265.
            ShapeManager.AlignHorizontallyCenter(Host.Select(one, other));
            ShapeManager.AlignVerticallyCenter(Host.Select(one, other));
            Assert.Equal(new[] { 430f, 250f, 470f, 265f }, new[] { one.Left, one.Top, other.Left, other.Top });
        }

        [Fact]
        public void AdjustTextPropertiesSetsAnchorAlignmentWrapAndMargins()
        {
            Slide slide = Host.Start().First();
            Shape[] shapes = { slide.Box(0, 0, 50, 50), slide.Box(0, 0, 50, 50) };
            // One shape starts with its aspect ratio locked, to show that the call unlocks it.
            shapes[1].LockAspectRatio = MsoTriState.msoTrue;

            // The last argument sets all four inner margins, and word wrap is switched on as well.
            ShapeManager.AdjustTextProperties(Host.Select(shapes), MsoVerticalAnchor.msoAnchorMiddle, PpParagraphAlignment.ppAlignCenter, 6);

            foreach (Shape shape in shapes)
            {
                TextFrame frame = shape.TextFrame;
                Assert.Equal(MsoTriState.msoFalse, shape.LockAspectRatio);
                Assert.Equal(MsoVerticalAnchor.msoAnchorMiddle, frame.VerticalAnchor);
                Assert.Equal(PpParagraphAlignment.ppAlignCenter, frame.TextRange.ParagraphFormat.Alignment);
                Assert.Equal(MsoTriState.msoTrue, frame.TextRange.ParagraphFormat.WordWrap);
                Assert.Equal(new[] { 6f, 6f, 6f, 6f }, new[] { frame.MarginLeft, frame.MarginTop, frame.MarginRight, frame.MarginBottom });
            }
        }

        [Fact]
        public void EqualizeShapesTakesTheFirstShapesSize()
        {
            Slide slide = Host.Start().First();
            Shape[] shapes = { slide.Box(0, 0, 50, 30), slide.Box(0, 0, 80, 60), slide.Box(0, 0, 20, 10) };
            Selection selection = Host.Select(shapes);

            // Only the widths change, all to the first shape's 50; the heights stay 30, 60 and 10,
            // so aspect ratios are not kept.
            ShapeManager.EqualizeShapesWidth(selection);
            Assert.Equal(new[] { 50f, 50f, 50f, 30f, 60f, 10f }, shapes.Select(shape => shape.Width).Concat(shapes.Select(shape => shape.Height)));
            ShapeManager.EqualizeShapesHeight(selection);
            Assert.All(shapes, shape => Assert.Equal(new[] { 50f, 30f }, new[] { shape.Width, shape.Height }));
            shapes[0].Width = 70;
            shapes[0].Height = 35;
            // The size is read from the first shape's current values, here the 70 × 35 set just
            // before.
            ShapeManager.EqualizeShapesSize(selection);
            Assert.All(shapes, shape => Assert.Equal(new[] { 70f, 35f }, new[] { shape.Width, shape.Height }));
        }

        [Fact]
        public void DistributeHorizontallyChainsFromTheFirstShapesRightEdge()
        {
            Slide slide = Host.Start().First();
            Shape[] shapes = { slide.Box(40, 100, 120, 60), slide.Box(400, 200, 80, 60), slide.Box(250, 300, 100, 60) };
            Selection selection = Host.Select(shapes);

            // The first shape stays at 40, and each next one starts the spacing past the previous
            // right edge: 40 + 120 + 10 = 170, then 170 + 80 + 10 = 260. This follows selection
            // order, so the box at 400 comes before the one at 250.
            ShapeManager.DistributeHorizontally(selection, 10);

            Assert.Equal(new[] { 40f, 170f, 260f }, Lefts(shapes));
            Assert.Equal(new[] { 100f, 200f, 300f }, Tops(shapes));
        }

        [Fact]
        public void NegativeSpacingIsRefusedByDistributeButTakenByAlignAndDistribute()
        {
            Slide slide = Host.Start().First();
            Shape[] shapes = { slide.Box(10, 10, 50, 20), slide.Box(300, 300, 50, 20), slide.Box(100, 100, 50, 20) };
            Selection selection = Host.Select(shapes);

            // Negative spacing makes plain distribution do nothing on either axis.
            ShapeManager.DistributeHorizontally(selection, -5);
            ShapeManager.DistributeVertically(selection, -5);
            Assert.Equal(new[] { 10f, 300f, 100f }, Lefts(shapes));
            Assert.Equal(new[] { 10f, 300f, 100f }, Tops(shapes));

            // Vertical chaining uses heights: 10 + 20 + 5 = 35, then 35 + 20 + 5 = 60, and the
            // Lefts stay as they were.
            ShapeManager.DistributeVertically(selection, 5);
            Assert.Equal(new[] { 10f, 35f, 60f }, Tops(shapes));

            // Align-and-distribute accepts the negative spacing and overlaps neighbours by 5. The
            // Lefts become 10, 10 + 50 − 5 = 55 and 55 + 50 − 5 = 100; the Tops become 10, 25 and
            // 40 by the same rule with height 20.
            ShapeManager.AlignHorizontallyAndDistribute(selection, -5);
            ShapeManager.AlignVerticallyAndDistribute(selection, -5);
            Assert.Equal(new[] { 10f, 55f, 100f }, Lefts(shapes));
            Assert.Equal(new[] { 10f, 25f, 40f }, Tops(shapes));
        }

        [Fact]
        public void GetShapeBoundsListsEveryShapeInSlideOrder()
        {
            Slide slide = Host.Start().First();
            slide.Box(1, 2, 3, 4);
            slide.Shapes.AddTable(5, 6, 7, 8);

            var bounds = ShapeManager.GetShapeBounds(slide);

            // Bounds are flattened as Left, Top, Width, Height for each shape, in the slide's
            // shape order.
            Assert.Equal(new[] { 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f }, bounds.SelectMany(b => new[] { b.Left, b.Top, b.Width, b.Height }));
        }

        [Fact]
        public void SplitShapeUniformlyStacksVerticalCopiesWithoutOverlapInAGroup()
        {
            Slide slide = Host.Start().First();
            Shape shape = slide.Box(50, 100, 200, 120, "甲|乙|丙");
            Host.Select(shape);

            // The text to split is passed in, and false stacks the copies vertically.
            ShapeManager.SplitShapeUniformly(shape, shape.TextFrame.TextRange.Text, new[] { "|" }, false, 0);

            // The original box keeps index 1, and the new group follows it.
            Shape group = slide.Shapes[2];
            Shape[] parts = group.GroupItems.Cast<Shape>().ToArray();
            Assert.Equal(new[] { "甲", "乙", "丙" }, parts.Select(part => part.TextFrame.TextRange.Text));
            // Tops +0, +125 and +250 at 120 pt each, then the 370 pt group squeezed to 120 pt.
            Assert.Equal(new[] { 100f, 120f }, new[] { group.Top, group.Height });
            // Scaled by 12/37, the second top is 100 + 1500/37 ≈ 140.54 and the third is 100 +
            // 3000/37 ≈ 181.08.
            Assert.Equal(new[] { 100, 100 + 125 * 12 / 37f, 100 + 250 * 12 / 37f }, Tops(parts), new FloatEquality());
            // Each part shrinks to 1440/37 ≈ 38.92 pt, compared to three decimal places.
            Assert.All(parts, part => Assert.Equal(120 * 12 / 37f, part.Height, 3));

            // Text without the delimiter gives one copy, which is not grouped.
            ShapeManager.SplitShapeUniformly(shape, "丁", new[] { "|" }, false, 0);
            Assert.Equal(3, slide.Shapes.Count);
            Assert.Equal("丁", slide.Shapes[3].TextFrame.TextRange.Text);
        }

        [Fact]
        public void SplitShapeUniformlyLaysHorizontalCopiesSideBySideAndUngroupsThem()
        {
            Slide slide = Host.Start().First();
            Shape shape = slide.Box(0, 100, 100, 50);
            Host.Select(shape);

            // The original box has no text, so the pieces come from the text argument and not from
            // the shape. True lays them side by side, and they end up as separate shapes rather
            // than a group.
            ShapeManager.SplitShapeUniformly(shape, "a,b", new[] { "," }, true, 0, false);

            Assert.Equal(new[] { "", "a", "b" }, slide.Texts());
            // Lefts +0 and +105 at 100 pt each, then squeezed to 100 pt.
            Assert.Equal(new[] { 0, 105 * 100 / 205f }, Lefts(slide.Shapes[2], slide.Shapes[3]), new FloatEquality());

            ShapeManager.SplitShapeUniformly(shape, "c", new[] { "," }, true, 0, false);
            Assert.Equal(new[] { "", "a", "b", "c" }, slide.Texts());
        }

        [Fact]
        public void SplitTextAndDuplicateShapesMakesADuplicatePerSegmentFromTheSlideCorner()
        {
            Slide slide = Host.Start().First();
            Shape shape = slide.Box(300, 300, 100, 40, "原文");

            // Copies start at the slide's top-left corner, not at the original's 300, 300, and
            // each steps right by the width plus spacing, 100 + 10 = 110.
            ShapeManager.SplitTextAndDuplicateShapes(shape, "甲|乙|丙", "|", "Horizontal", 10);
            Assert.Equal(new[] { "原文", "甲", "乙", "丙" }, slide.Texts());
            Assert.Equal(new[] { 300f, 0f, 110f, 220f }, Lefts(slide.Shapes.Cast<Shape>().ToArray()));
            Assert.Equal(new[] { 300f, 0f, 0f, 0f }, Tops(slide.Shapes.Cast<Shape>().ToArray()));

            Slide second = Host.Start().First();
            shape = second.Box(300, 300, 100, 40, "原文");
            // This overload takes several delimiters, here a line break and a semicolon, and false
            // steps the copies downward by 40 + 10 = 50.
            ShapeManager.SplitTextAndDuplicateShapes(shape, "甲\r\n乙;丙", new[] { "\r\n", ";" }, false, 10);
            Assert.Equal(new[] { "原文", "甲", "乙", "丙" }, second.Texts());
            Assert.Equal(new[] { 300f, 0f, 50f, 100f }, Tops(second.Shapes.Cast<Shape>().ToArray()));
            Assert.Equal(new[] { 300f, 0f, 0f, 0f }, Lefts(second.Shapes.Cast<Shape>().ToArray()));
            // The last copy made is left selected.
            Assert.Equal(new[] { "丙" }, Globals.ThisAddIn.Application.ActiveWindow.Selection.ShapeRange.Cast<Shape>().Select(s => s.TextFrame.TextRange.Text));
        }

        [Fact]
        public void GetSelectedShapeIsTheFirstSelectedShapeOrNull()
        {
            Slides slides = Host.Start();
            Shape shape = slides.First().Box(0, 0, 10, 10);
            Host.Select(shape, slides.First().Box(0, 0, 10, 10));
            Assert.Same(shape, ShapeManager.GetSelectedShape());

            // Selecting text inside the shape turns the selection into a text selection, and then
            // no shape is returned.
            shape.TextFrame.TextRange.Select();
            Assert.Null(ShapeManager.GetSelectedShape());
        }

        [Fact]
        public void TwoShapeJobsRefuseOtherCountsWithAMessageAndChangeNothing()
        {
            Slide slide = Host.Start().First();
            Shape[] shapes = { slide.Box(0, 0, 50, 30), slide.Box(0, 0, 80, 60), slide.Box(0, 0, 200, 100) };
            Selection selection = Host.Select(shapes);

            // With three shapes selected, each two-shape job reports a message asking for exactly
            // two shapes or text boxes.
            Assert.Equal("请选中2个形状或文本框！", Host.MessageOf(() => ShapeManager.AdaptShapesByMargin(selection, 5)));
            Assert.Equal("请选中2个形状或文本框！", Host.MessageOf(() => ShapeManager.AdaptShapesWidthByScale(selection, 0.5f)));
            Assert.Equal("请选中2个形状或文本框！", Host.MessageOf(() => ShapeManager.AdaptShapesHeightByScale(selection, 0.5f)));

            Assert.Equal(new[] { 50f, 80f, 200f }, shapes.Select(shape => shape.Width));
            Assert.Equal(new[] { 30f, 60f, 100f }, shapes.Select(shape => shape.Height));
        }
    }
}
