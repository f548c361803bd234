using System.Diagnostics;
using System.IO;
using System.Linq;
using LorbeTec.Utils;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace LorbeTec.Tests
{
    public class PPTToolsTests
    {
        [Fact]
        public void RemoveObjectsContainingTextDeletesOnTheSelectedSlidesOnly()
        {
            Slides slides = Host.Start(3);
            foreach (Slide slide in slides)
            {
                slide.Box(0, 0, 10, 10, "政务服务公共平台");
                slide.Box(0, 0, 10, 10, "平安");
                slide.Box(0, 0, 10, 10, "Keep");
                slide.Shapes.AddTable(0, 0, 10, 10);
            }
            // Range takes a list of slide numbers, so this selects slides 1 and 3 only. Slide 2 is
            // the control that must keep all four shapes.
            slides.Range(1, 3).Select();

            new PPTTools().RemoveObjectsContainingText();

            Slide[] all = slides.Cast<Slide>().ToArray();
            Assert.Equal(new[] { "Keep", "" }, all[0].Texts());
            Assert.Equal(4, all[1].Shapes.Count);
            Assert.Equal(new[] { "Keep", "" }, all[2].Texts());
        }

        [Fact]
        public void ConvertShapesToTextsJoinsTrimmedTextsSkippingLeadingEmptyOnes()
        {
            Slide slide = Host.Start().First();
            // The first box is empty, so it is the leading empty text the joined result must skip,
            // and the spaces around the second box's text must be trimmed.
            Host.Select(slide.Box(0, 0, 10, 10), slide.Box(0, 0, 10, 10, " 甲 "), slide.Box(0, 0, 10, 10, "乙"));

            Assert.Equal("甲;乙", PPTTools.ConvertShapesToTexts(";"));
        }

        [Fact]
        public void ProcessShapeSplittingSplitsLinesIntoAGroupScaledBackToTheOriginalHeight()
        {
            Slide slide = Host.Start().First();
            Shape original = slide.Box(50, 100, 300, 120, "甲\r\n乙\n丙");
            Host.Select(original);

            // The text holds both a CRLF and a bare LF break, and both must split. With true the
            // pieces stay together as one group.
            PPTTools.ProcessShapeSplitting(true);

            Assert.DoesNotContain(original, slide.Shapes.Cast<Shape>());
            Shape group = slide.Shapes[1];
            Assert.Equal(MsoShapeType.msoGroup, group.Type);
            Assert.Equal(120, group.Height, 3);
            // Tops +0, +45 and +90 at 40 pt each, then the 130 pt group squeezed to 120 pt.
            Shape[] lines = group.GroupItems.Cast<Shape>().ToArray();
            Assert.Equal(new[] { "甲", "乙", "丙" }, lines.Select(line => line.TextFrame.TextRange.Text));
            Assert.Equal(new[] { 100, 100 + 45 * 12 / 13f, 100 + 90 * 12 / 13f }, lines.Select(line => line.Top), new FloatEquality());
            Assert.All(lines, line => Assert.Equal(40 * 12 / 13f, line.Height, 3));
            // Width stays 300 because squeezing the height scales only along y.
            Assert.All(lines, line => Assert.Equal(300, line.Width));
        }

        [Fact]
        public void ProcessShapeSplittingSplitsWordsOnAnySeparatorAndUngroupsThem()
        {
            Slide slide = Host.Start().First();
            Shape original = slide.Box(0, 100, 300, 60, "甲，乙, 丙");
            Host.Select(original);

            // With false the pieces end up as separate top-level shapes. The separators here are a
            // full-width comma and a comma followed by a space.
            PPTTools.ProcessShapeSplitting(false);

            Assert.DoesNotContain(original, slide.Shapes.Cast<Shape>());
            // Squeezing 310 pt back to the original 300 pt scales each left offset by 30/31, so
            // 105 becomes about 101.61 and 210 about 203.23.
            Assert.Equal(new[] { "甲", "乙", "丙" }, slide.Texts());
            // Lefts +0, +105 and +210 at 100 pt each, then squeezed to 300 pt.
            Assert.Equal(new[] { 0, 105 * 300 / 310f, 210 * 300 / 310f }, slide.Shapes.Cast<Shape>().Select(word => word.Left), new FloatEquality());

            // A separator with one word beside it leaves the shape whole.
            Host.Select(slide.Box(0, 300, 100, 60, "丁，"));
            PPTTools.ProcessShapeSplitting(false);
            Assert.Equal(new[] { "甲", "乙", "丙", "丁，" }, slide.Texts());
        }

        [Fact]
        public void ProcessShapeSplitting2SplitsEachSelectedShapeInTurn()
        {
            Slide slide = Host.Start().First();
            Shape first = slide.Box(0, 0, 300, 60, "甲，乙，丙");
            Shape second = slide.Box(0, 100, 300, 60, "丁 戊");
            Host.Select(first, second);

            // Both shapes are selected at once, and each must be replaced by its own group, in
            // selection order, as the slide's first and second shapes.
            PPTTools.ProcessShapeSplitting2(true);

            Assert.DoesNotContain(first, slide.Shapes.Cast<Shape>());
            Assert.DoesNotContain(second, slide.Shapes.Cast<Shape>());
            Assert.Equal(new[] { "甲", "乙", "丙" }, slide.Shapes[1].GroupItems.Cast<Shape>().Select(word => word.TextFrame.TextRange.Text));
            Assert.Equal(new[] { "丁", "戊" }, slide.Shapes[2].GroupItems.Cast<Shape>().Select(word => word.TextFrame.TextRange.Text));
        }

        [Fact]
        public void StandardizeTableSizeAndPositionFitsTablesOnTheSelectedSlides()
        {
            Slides slides = Host.Start(3);
            Shape[] tables = slides.Cast<Slide>().Select(slide => slide.Shapes.AddTable(10, 10, 100, 50)).ToArray();
            slides.Range(1, 2).Select();

            PPTTools.StandardizeTableSizeAndPositionInSelectedSlides();

            // A 912 pt width leaves (960 − 912) / 2 = 24 pt on each side of the 960 pt slide,
            // while the unselected third slide's table keeps its 100 pt width.
            foreach (Shape table in tables.Take(2))
                Assert.Equal(new[] { 24f, 81f, 912f, 432f }, new[] { table.Left, table.Top, table.Width, table.Height }, new FloatEquality());
            Assert.Equal(100, tables[2].Width);
        }

        [Fact]
        public void MergeTextIntoParentShapeMovesTheSmallerTextIntoTheLargerShape()
        {
            Slide slide = Host.Start().First();
            Shape large = slide.Box(0, 0, 400, 300, "正文");
            large.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
            Shape small = slide.Box(0, 0, 200, 40, "标题");
            small.TextFrame.TextRange.Font.Size = 28;

            // small is 200 × 40 = 8,000 in area and large 400 × 300 = 120,000, so small's text and
            // font size move into large, replacing its text, and small is deleted.
            PPTTools.MergeTextIntoParentShape(Host.Select(small, large).ShapeRange);

            Assert.Equal(new[] { large }, slide.Shapes.Cast<Shape>());
            Assert.Equal("标题", large.TextFrame.TextRange.Text);
            Assert.Equal(28, large.TextFrame.TextRange.Font.Size);
            // The middle anchor set on large must come back as top after the merge.
            Assert.Equal(MsoVerticalAnchor.msoAnchorTop, large.TextFrame.VerticalAnchor);
        }

        [Fact]
        public void MergeTextIntoParentShapeTakesTheSecondShapeAsLargerOnATie()
        {
            Slide slide = Host.Start().First();
            Shape first = slide.Box(0, 0, 100, 40.5f, "一");
            Shape second = slide.Box(0, 0, 50, 81, "二");

            // 100 × 40.5 and 50 × 81 are both 4,050, so the areas tie and the second selected
            // shape must be kept as the larger one.
            PPTTools.MergeTextIntoParentShape(Host.Select(first, second).ShapeRange);

            Assert.Equal(new[] { "一" }, slide.Texts());
            Assert.Same(second, slide.Shapes[1]);
        }

        [Fact]
        public void GetPositionAndInformationPrintTheSelectionToTheDebugOutput()
        {
            Slide slide = Host.Start().First();
            Shape shape = slide.Box(30, 40, 200, 50, "文字");
            shape.TextFrame.TextRange.Font.Size = 24;
            slide.Box(10, 60, 100, 100);

            // 10 is the second box's left and 40 the text box's top. The check passes only if the
            // output covers both selected shapes, whether printed one by one or as their bounding
            // box.
            Host.Select(slide.Shapes[2], shape);
            string position = DebugOutputOf(PPTTools.GetPositionOfSelectedObjects);
            Host.Select(shape);
            string information = DebugOutputOf(PPTTools.GetInformationOfSelectedObjects);

            Assert.Contains("shp.Left = 10", position);
            Assert.Contains("shp.Top = 40", position);
            Assert.Contains("shp.TextFrame.TextRange.Font.Size = 24", information);
            Assert.Contains("shp.TextFrame.TextRange.Font.Name = Arial", information);
            Assert.Contains("shp.Width = 200", information);
            Assert.Contains("shp.Height = 50", information);
        }

        [Fact]
        public void StandardizeTitlePositionInSelectedSlidesPlacesTitleLikeShapesOnly()
        {
            Slides slides = Host.Start(2);
            Shape title = slides.First().Box(0.5f, 20, 600, 80, "标题");
            Shape body = slides.First().Box(50, 20, 600, 80, "正文");
            Shape tall = slides.First().Box(0, 0, 600, 300, "整页");
            Shape other = slides.Cast<Slide>().Last().Box(0, 20, 600, 80, "标题");
            slides.Range(1).Select();

            PPTTools.StandardizeTitlePositionInSelectedSlides();

            // This is an exact comparison with no FloatEquality, so these values must match bit
            // for bit. The box at left 0.5 is moved, while the box at left 50, the 300 pt tall box
            // and the title on the unselected second slide keep their sizes.
            Assert.Equal(new[] { 0, 17.49638f, 833.0323f, 41.19669f }, new[] { title.Left, title.Top, title.Width, title.Height });
            Assert.Equal(new[] { 50f, 20f, 600f, 80f }, new[] { body.Left, body.Top, body.Width, body.Height });
            Assert.Equal(300, tall.Height);
            Assert.Equal(600, other.Width);
        }

        [Fact]
        public void StandardizeTitlePositionInAllSlidesFitsTitlesAndTheirSlidesTables()
        {
            Slides slides = Host.Start(2);
            Slide[] all = slides.Cast<Slide>().ToArray();
            Shape title = all[0].Box(0, 20, 600, 80, "标题");
            Shape table = all[0].Shapes.AddTable(100, 100, 300, 200);
            Shape untitledTable = all[1].Shapes.AddTable(100, 100, 300, 200);

            new PPTTools().StandardizeTitlePositionInAllSlides();

            // Unlike the selected-slides variant, which moved a title at top 20 to 17.49638, this
            // one keeps the top at 20.
            Assert.Equal(new[] { 0, 20, 833.0323f, 41.19669f }, new[] { title.Left, title.Top, title.Width, title.Height });
            // A 912x432 table centred on the 960x540 slide.
            Assert.Equal(new[] { 24f, 54f, 912f, 432f }, new[] { table.Left, table.Top, table.Width, table.Height }, new FloatEquality());
            // Centring gives (960 − 912) / 2 = 24 and (540 − 432) / 2 = 54, while the second
            // slide, which has no title, keeps its table at 300 pt wide.
            Assert.Equal(300, untitledTable.Width);
        }

        [Fact]
        public void RemoveAllAnimationsEmptiesTheSelectedSlidesMainSequence()
        {
            Slides slides = Host.Start(2);
            foreach (Slide slide in slides)
            {
                slide.TimeLine.MainSequence.AddEffect();
                slide.TimeLine.MainSequence.AddEffect();
            }
            // Only the second slide is selected, so the first keeps its two effects.
            slides.Range(2).Select();

            PPTTools.RemoveAllAnimations();

            Assert.Equal(new[] { 2, 0 }, slides.Cast<Slide>().Select(slide => slide.TimeLine.MainSequence.Count));
        }

        [Fact]
        public void RefusedSelectionsShowTheirMessageAndChangeNothing()
        {
            Slides slides = Host.Start();
            Slide slide = slides.First();
            Shape plain = slide.Box(0, 0, 300, 100, "甲 乙");
            // Range by names followed by Group takes both boxes off the slide and puts one group
            // in their place. Its members span left 0 to 110, so the group is 110 × 50 = 5,500
            // pt².
            Shape group = slide.Shapes.Range(new[] { slide.Box(0, 200, 50, 50, "丙 丁").Name, slide.Box(60, 200, 50, 50, "戊").Name }).Group();

            // A slide selection with no shape selected is the first refused case.
            slides.Range(1).Select();
            Assert.Equal("无形状被选中，请选择待提取内容形状！", Host.MessageOf(() => Assert.Equal("", PPTTools.ConvertShapesToTexts(";"))));
            Assert.Equal("请选中一个形状或者文本框！", Host.MessageOf(() => PPTTools.ProcessShapeSplitting(true)));
            // Entering text editing in plain gives a text selection rather than a shape selection,
            // which has its own message.
            plain.TextFrame.TextRange.Select();
            Assert.Equal("您当前文字编辑模式下，请选中一个形状或者文本框！", Host.MessageOf(() => PPTTools.ProcessShapeSplitting(true)));
            Host.Select(plain, group);
            Assert.Equal("形状存在组合状态，请重新选择！", Host.MessageOf(() => Assert.Equal("", PPTTools.ConvertShapesToTexts(";"))));
            // Each run builds a fresh 10 × 10 box, so against the 5,500 pt² group the group is the
            // larger shape. The box stays on the slide, as the last checks expect.
            Assert.Equal("大形状是组合形状，无法合并！", Host.MessageOf(() => PPTTools.MergeTextIntoParentShape(Host.Select(slide.Box(0, 0, 10, 10, "小"), group).ShapeRange)));
            // plain is 300 × 100 = 30,000 pt², so here the group is the smaller shape.
            Assert.Equal("小形状是组合形状，无法合并！", Host.MessageOf(() => PPTTools.MergeTextIntoParentShape(Host.Select(plain, group).ShapeRange)));
            Assert.Equal("请选中2个形状或文本框！", Host.MessageOf(() => PPTTools.MergeTextIntoParentShape(Host.Select(plain).ShapeRange)));
            // With the group selected first, both split commands refuse before touching plain.
            Host.Select(group, plain);
            Assert.Equal("组合形状无法分解，请取消组合再选中一个独立的形状或者文本框！", Host.MessageOf(() => PPTTools.ProcessShapeSplitting(true)));
            Assert.Equal("组合形状无法分解，请取消组合再选中一个独立的形状或者文本框！", Host.MessageOf(() => PPTTools.ProcessShapeSplitting2(true)));

            // Nothing was split, merged or deleted: the free shapes, the group's members and
            // plain's height all stand as built.
            Assert.Equal(new[] { "甲 乙", "小" }, slide.Shapes.Cast<Shape>().Where(shape => shape != group).Select(shape => shape.TextFrame.TextRange.Text));
            Assert.Equal(new[] { "丙 丁", "戊" }, group.GroupItems.Cast<Shape>().Select(shape => shape.TextFrame.TextRange.Text));
            Assert.Equal(100, plain.Height);
        }

        private static string DebugOutputOf(System.Action call)
        {
            StringWriter output = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(output);
            Trace.Listeners.Add(listener);
            call();
            // The listener is removed before Flush, and Flush still writes what the listener
            // buffered into output.
            Trace.Listeners.Remove(listener);
            listener.Flush();
            return output.ToString();
        }
    }
}
