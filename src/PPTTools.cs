/*
 * Offers commands that act on the active PowerPoint window: each public method reads the current
 * selection, or the whole active presentation, through Globals.ThisAddIn.Application and edits
 * shapes, tables, text or animations on the slides involved. Shape splitting starts in
 * ProcessShapeSplitting or ProcessShapeSplitting2, which check the selection and refuse groups
 * before passing each shape to SplitShapeUniformly. That method copies the shape through the
 * clipboard, pastes one copy per text piece, groups the copies and deletes the original. Selection
 * problems are reported with information message boxes instead of exceptions, and the two Get
 * methods write only to debug output.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Window = Microsoft.Office.Interop.PowerPoint.DocumentWindow;

namespace LorbeTec.Utils
{
    // 定义一个内部类PPTTools，用于处理PowerPoint文档的操作
    internal class PPTTools
    {
        // 删除含有指定文本的对象
        public void RemoveObjectsContainingText()
        {
            var application = Globals.ThisAddIn.Application;
            var selection = application.ActiveWindow.Selection;

            // For every slide in the current slide selection, the deletion runs once per fixed
            // search string, so a shape containing either string is removed.
            foreach (Microsoft.Office.Interop.PowerPoint.Slide currentSlide in selection.SlideRange)
            {
                // 指定要删除的文本
                DeleteObjectsContainingText(currentSlide, "服务公共");
                DeleteObjectsContainingText(currentSlide, "安");
            }
        }

        // 删除含有指定文本的对象
        private void DeleteObjectsContainingText(Microsoft.Office.Interop.PowerPoint.Slide sld, string strText)
        {
            // Shapes are copied into a list first so that deleting one while looping does not
            // shift the live collection. Find is called with After 0 and with case and whole-word
            // matching off, and it returns null when the text is absent, so any substring match
            // deletes the shape.
            foreach (Shape sldShape in sld.Shapes.Cast<Shape>().ToList())
                if (sldShape.HasTextFrame.Equals(Microsoft.Office.Core.MsoTriState.msoTrue))
                    if (sldShape.TextFrame.TextRange.Find(strText, 0, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse) != null)
                        sldShape.Delete();
        }

        // 将选定的形状转换为文本
        public static string ConvertShapesToTexts(string delimiter)
        {
            // Joins the trimmed text of the selected shapes with the delimiter in selection order;
            // e.g. "A " and " B" with ";" give "A;B". Empty, slide-only or other selection types
            // return an empty string.
            var sum = "";
            var selection = Globals.ThisAddIn.Application.ActiveWindow.Selection;

            switch (selection.Type)
            {
                case Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionNone:
                case Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionSlides:
                    MessageBox.Show("无形状被选中，请选择待提取内容形状！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return string.Empty;

                case Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionShapes:
                case Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionText:
                    var shapeRange = selection.ShapeRange;
                    // ShapeRange is 1-based, so i runs from 1 to Count. Groups are checked across
                    // the whole range before any text is read, so a single group aborts the
                    // command and nothing is returned.
                    for (var i = 1; i < shapeRange.Count + 1; i++)
                        if (shapeRange[i].Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                        {
                            MessageBox.Show("形状存在组合状态，请重新选择！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return string.Empty;
                        }
                    for (var i = 1; i < shapeRange.Count + 1; i++)
                        if (shapeRange[i].Type != Microsoft.Office.Core.MsoShapeType.msoGroup)
                        {
                            // The delimiter is added only once sum is non-empty, so a shape whose
                            // trimmed text is empty contributes nothing and adds no leading
                            // delimiter; e.g. "" then "B" gives "B".
                            sum = string.IsNullOrEmpty(sum)
                                ? shapeRange[i].TextFrame2.TextRange.Text.Trim()
                                : sum + delimiter + shapeRange[i].TextFrame2.TextRange.Text.Trim();
                        }
                    break;
            }
            return sum;
        }

        // 处理形状分割
        public static void ProcessShapeSplitting2(bool shouldGroupAfterSplit)
        {
            // Shapes are split one after another, so any shapes before the first group have
            // already been split when that group ends the loop with a message.
            var selection = Globals.ThisAddIn.Application.ActiveWindow.Selection;

            // 逐个分割选中的形状，遇到组合形状时停止
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in selection.ShapeRange)
            {
                if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                {
                    MessageBox.Show("组合形状无法分解，请取消组合再选中一个独立的形状或者文本框！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return; // 提前退出，因为发现了组合形状
                }
                SplitShapeUniformly(shape, shouldGroupAfterSplit); // 分割每一个符合条件的形状
            }
        }

        public static void ProcessShapeSplitting(bool shouldGroupAfterSplit)
        {
            Microsoft.Office.Interop.PowerPoint.Shape myShapeSel = null;
            var selection = Globals.ThisAddIn.Application.ActiveWindow.Selection;
            // Only a plain shape selection continues, and only the first shape of that selection
            // is split; empty, slide and text-editing selections are refused with a message.
            switch (selection.Type)
            {
                case Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionNone:
                case Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionSlides:
                    MessageBox.Show("请选中一个形状或者文本框！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                case Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionShapes:
                    myShapeSel = selection.ShapeRange[1]; // 获得当前幻灯片编辑区选择的形状
                    break;
                case Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionText:
                    MessageBox.Show("您当前文字编辑模式下，请选中一个形状或者文本框！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
            }

            if (myShapeSel.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
            {
                MessageBox.Show("组合形状无法分解，请取消组合再选中一个独立的形状或者文本框！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            SplitShapeUniformly(myShapeSel, shouldGroupAfterSplit);
        }

        // 按分隔符均匀分割形状
        public static void SplitShapeUniformly(Microsoft.Office.Interop.PowerPoint.Shape shape, bool groupAfterSplit = true)
        {
            // 创建一个新线程来执行形状分割操作
            Thread thread = new Thread(() =>
            {
                // The work runs on its own STA thread, and the caller joins that thread, so the
                // clipboard-based Copy and Paste calls run in a single-threaded apartment and the
                // method returns only after the split ends. Exceptions are written only to debug
                // output, and one raised before the final Delete leaves the original shape on the
                // slide.
                try
                {
                    // 获取当前幻灯片
                    var myCurSlide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Microsoft.Office.Interop.PowerPoint.Slide;

                    // The copies are pasted onto the slide shown in the active window's view.
                    if (shape != null)
                    {
                        // 检查形状是否包含文本
                        if (shape.TextFrame2.HasText != Microsoft.Office.Core.MsoTriState.msoTrue)
                            return; // 如果不包含文本，直接返回

                        // Trimming first removes leading and trailing separators, so text such as
                        // "a\n" has none left and is not split.
                        var originalText = shape.TextFrame2.TextRange.Text.Trim();

                        // 检查文本是否需要分割
                        if (!Regex.IsMatch(originalText, "[\\n\\r \\t,、，\\v]"))
                            return; // 如果文本中不含分割符号，直接返回

                        // 根据文本中的分隔符决定分割方式
                        if (Regex.IsMatch(originalText, "[\\n\\r\\v]")) // 纵向分割
                        {
                            // A line break takes priority over spaces or commas, so text
                            // containing both is split into lines only. "\r\n" comes first in the
                            // list so a Windows line break counts as one separator and not two.
                            // None keeps empty pieces, so "a\n\nb" gives three shapes and the
                            // middle one is empty.
                            var lines = originalText.Split(new[] { "\r\n", "\n", "\r", "\v" }, StringSplitOptions.None);
                            shape.Copy(); // 复制形状

                            // 用于存储新创建的形状的ID
                            List<string> newShapeIds = new List<string>();
                            // Each copy gets an equal share of the original height and sits 5
                            // points lower per index; e.g. height 90 and three lines give 30-point
                            // copies at Top, Top+35 and Top+70.
                            var heightPerLine = shape.Height / lines.Length;
                            for (var i = 0; i < lines.Length; i++)
                            {
                                myCurSlide.Shapes.Paste();
                                // Paste adds the copy as the last shape on the slide, so
                                // Range(Count)[1] returns it.
                                var newShape = myCurSlide.Shapes.Range(myCurSlide.Shapes.Count)[1];
                                newShape.Top = shape.Top + i * heightPerLine + (i * 5); // 调整垂直位置
                                newShape.Left = shape.Left;
                                newShape.Width = shape.Width;
                                newShape.Height = heightPerLine;
                                newShape.TextFrame2.TextRange.Text = lines[i]; // 更新文本
                                // Naming each copy after its Id gives it a name that
                                // Range(string[]) can find when the copies are grouped.
                                newShape.Name = newShape.Id.ToString();
                                newShapeIds.Add(newShape.Name);
                            }

                            var rangeShape = myCurSlide.Shapes.Range(newShapeIds.ToArray()).Group(); // 组合新创建的形状
                            // With the 5-point gaps the copies span more than the original, e.g.
                            // 3×30 + 10 = 100 points against 90. Setting the group height back to
                            // the original scales them to fit, and ungrouping afterwards keeps
                            // that resized layout as separate shapes.
                            rangeShape.Height = shape.Height; // 调整组合内框的高度
                            if (!groupAfterSplit)
                            {
                                rangeShape.Ungroup();
                            }
                        }
                        else if (Regex.IsMatch(originalText, "[ \\t,、,，]")) // 横向分割
                        {
                            // Spaces, tabs and the comma forms all act as separators and empty
                            // pieces are dropped, so "a, b" gives two parts and not three. A
                            // result of fewer than two parts leaves the shape unchanged.
                            var parts = originalText.Split(new[] { ' ', '\t', ',', '，', '、' }, StringSplitOptions.RemoveEmptyEntries);
                            if (parts.Length < 2)
                                return; // 如果分割后不足两段，无需分割，直接返回
                            shape.Copy(); // 复制形状

                            // 用于存储新创建的形状的ID
                            List<string> newShapeIds = new List<string>();
                            // Width is shared equally, with a 5-point gap added per index; e.g.
                            // width 300 and three parts give 100-point copies at Left, Left+105
                            // and Left+210, and the group width is then reset to 300.
                            var widthPerPart = shape.Width / parts.Length;
                            for (var i = 0; i < parts.Length; i++)
                            {
                                myCurSlide.Shapes.Paste();
                                var newShape = myCurSlide.Shapes.Range(myCurSlide.Shapes.Count)[1];
                                newShape.Top = shape.Top;
                                newShape.Left = shape.Left + (i * widthPerPart) + (i * 5); // 调整水平位置
                                newShape.Width = widthPerPart;
                                newShape.Height = shape.Height;
                                newShape.TextFrame2.TextRange.Text = parts[i]; // 更新文本
                                newShape.Name = newShape.Id.ToString();
                                newShapeIds.Add(newShape.Name);
                            }

                            var rangeShape = myCurSlide.Shapes.Range(newShapeIds.ToArray()).Group(); // 组合新创建的形状
                            rangeShape.Width = shape.Width; // 调整组合内框的宽度
                            if (!groupAfterSplit)
                            {
                                rangeShape.Ungroup();
                            }
                        }

                        // This line is reached only after a split; the early returns above leave
                        // the original shape in place.
                        shape.Delete(); // 删除原始形状
                    }
                }
                catch (Exception ex)
                {
                    // 输出异常信息到调试窗口
                    Debug.WriteLine(ex.Message);
                }
            });
            // 设置线程的单元模式为STA
            thread.SetApartmentState(ApartmentState.STA);
            // 启动线程
            thread.Start();
            // 等待分割完成，多个形状逐个分割，不会争用剪贴板
            thread.Join();
        }

        // 标准化表格大小和位置
        public static void StandardizeTableSizeAndPositionInSelectedSlides()
        {
            var application = Globals.ThisAddIn.Application;
            var selection = application.ActiveWindow.Selection;

            // Each table on each selected slide is set to 95% of the master width and 80% of its
            // height and centred horizontally. Its Top works out to 15% of the height; e.g.
            // 960×540 gives 912×432 at Left 24 and Top 108 + (378 − 432) / 2 = 81.
            foreach (Microsoft.Office.Interop.PowerPoint.Slide currentSlide in selection.SlideRange)
            {
                var slideWidth = currentSlide.Master.Width;
                var slideHeight = currentSlide.Master.Height;

                foreach (Shape shapeOnSlide in currentSlide.Shapes)
                    if (shapeOnSlide.HasTable.Equals(Microsoft.Office.Core.MsoTriState.msoTrue))
                    {
                        shapeOnSlide.Width = (float)(slideWidth * 0.95);
                        shapeOnSlide.Height = (float)(slideHeight * 0.8);
                        shapeOnSlide.Left = (slideWidth - shapeOnSlide.Width) / 2;
                        shapeOnSlide.Top = (float)(slideHeight * 0.2 + (slideHeight * 0.7 - shapeOnSlide.Height) / 2);
                    }
            }
        }

        // 合并文本到父形状
        public static void MergeTextIntoParentShape(ShapeRange myShapeRng)
        {
            // Exactly two shapes are required; any other count shows a message and changes
            // nothing.
            if (myShapeRng.Count != 2)
            {
                MessageBox.Show("请选中2个形状或文本框！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Areas are cut to whole numbers before they are compared, and on a tie the second
            // shape counts as the larger one; e.g. 100×50 and 50×100 both give 5000, so shape 2
            // receives the text.
            var myArea1 = (long)(myShapeRng[1].Width * myShapeRng[1].Height);
            var myArea2 = (long)(myShapeRng[2].Width * myShapeRng[2].Height);
            Microsoft.Office.Interop.PowerPoint.Shape myShapeLarge, myShapeSmall;

            if (myArea1 > myArea2)
            {
                myShapeLarge = myShapeRng[1];
                myShapeSmall = myShapeRng[2];
            }
            else
            {
                myShapeLarge = myShapeRng[2];
                myShapeSmall = myShapeRng[1];
            }

            if (myShapeLarge.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
            {
                MessageBox.Show("大形状是组合形状，无法合并！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (myShapeSmall.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
            {
                MessageBox.Show("小形状是组合形状，无法合并！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            myShapeLarge.TextFrame2.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorTop;
            myShapeSmall.TextFrame2.AutoSize = Microsoft.Office.Core.MsoAutoSize.msoAutoSizeShapeToFitText;
            MergeTitle(myShapeLarge, myShapeSmall);
            // The smaller shape is deleted only after MergeTitle has read its text and font size,
            // so swapping these two calls would lose the text.
            myShapeSmall.Delete();
        }

        // 合并标题
        private static void MergeTitle(Microsoft.Office.Interop.PowerPoint.Shape myShapeLarge, Microsoft.Office.Interop.PowerPoint.Shape myShapeSmall)
        {
            // Replaces the larger shape's text instead of appending to it, then copies the font
            // size read from the smaller shape's whole text range.
            myShapeLarge.TextFrame2.TextRange.Text = myShapeSmall.TextFrame2.TextRange.Text;
            myShapeLarge.TextFrame2.TextRange.Font.Size = myShapeSmall.TextFrame2.TextRange.Font.Size;
        }

        // 获取选定对象的位置信息
        public static void GetPositionOfSelectedObjects()
        {
            var application = Globals.ThisAddIn.Application;
            var selection = application.ActiveWindow.Selection;
            var shapeRange = selection.ShapeRange;

            // Reads Left and Top for the whole ShapeRange and writes them only to debug output;
            // the slide is not changed.
            Debug.Print("shp.Left = " + shapeRange.Left);
            Debug.Print("shp.Top = " + shapeRange.Top);
        }

        // 获取选中对象的信息
        public static void GetInformationOfSelectedObjects()
        {
            var application = Globals.ThisAddIn.Application;
            var selection = application.ActiveWindow.Selection;
            var shapeRange = selection.ShapeRange;

            // Works the same read-only way for font colour, size and name and for the range's
            // width and height, printing each value through string concatenation.
            Debug.Print("shp.TextFrame.TextRange.Font.Color = " + shapeRange.TextFrame.TextRange.Font.Color);
            Debug.Print("shp.TextFrame.TextRange.Font.Size = " + shapeRange.TextFrame.TextRange.Font.Size);
            Debug.Print("shp.TextFrame.TextRange.Font.Name = " + shapeRange.TextFrame.TextRange.Font.Name);
            Debug.Print("shp.Width = " + shapeRange.Width);
            Debug.Print("shp.Height = " + shapeRange.Height);
        }

        // 标准化选中幻灯片的标题位置和尺寸
        public static void StandardizeTitlePositionInSelectedSlides()
        {
            var application = Globals.ThisAddIn.Application;
            var selection = application.ActiveWindow.Selection;

            foreach (Microsoft.Office.Interop.PowerPoint.Slide currentSlide in selection.SlideRange)
            {
                var slideHeight = currentSlide.Master.Height;
                // A text shape counts as a match when its Left is below 1, its Top is below 35 and
                // its height is under half the slide height. Each match gets a fixed width of
                // 833.0323, a height of 41.19669, Left 0 and Top 17.49638.
                var targetLeft = 1.0;
                var targetTop = 35.0;

                foreach (Shape shapeOnSlide in currentSlide.Shapes)
                    if (shapeOnSlide.HasTextFrame.Equals(Microsoft.Office.Core.MsoTriState.msoTrue))
                        if (shapeOnSlide.Left < targetLeft && shapeOnSlide.Top < targetTop && shapeOnSlide.Height < slideHeight / 2)
                        {
                            shapeOnSlide.Width = 833.0323f;
                            shapeOnSlide.Height = 41.19669f;
                            shapeOnSlide.Left = 0;
                            shapeOnSlide.Top = 17.49638f;
                        }
            }
        }

        // 标准化所有幻灯片的标题位置和尺寸
        public void StandardizeTitlePositionInAllSlides()
        {
            var application = Globals.ThisAddIn.Application;
            var presentation = application.ActivePresentation;

            // Applies the same title test to every slide in the presentation, but here Top is left
            // unchanged. Each match also resizes every table on that slide to 95% by 80% and
            // centres it on both axes; e.g. a 540-high slide gives height 432 at Top 54. Tables on
            // slides with no match stay as they are.
            foreach (Microsoft.Office.Interop.PowerPoint.Slide currentSlide in presentation.Slides)
            {
                var slideWidth = currentSlide.Master.Width;
                var slideHeight = currentSlide.Master.Height;
                var targetLeft = 1;
                var targetTop = 35;

                foreach (Shape shapeOnSlide in currentSlide.Shapes)
                    if (shapeOnSlide.HasTextFrame.Equals(Microsoft.Office.Core.MsoTriState.msoTrue))
                        if (shapeOnSlide.Left < targetLeft && shapeOnSlide.Top < targetTop && shapeOnSlide.Height < slideHeight / 2)
                        {
                            shapeOnSlide.Width = 833.0323f;
                            shapeOnSlide.Height = 41.19669f;
                            shapeOnSlide.Left = 0;
                            foreach (Shape tableOnSlide in currentSlide.Shapes)
                                if (tableOnSlide.HasTable.Equals(Microsoft.Office.Core.MsoTriState.msoTrue))
                                {
                                    tableOnSlide.Width = (float)(slideWidth * 0.95);
                                    tableOnSlide.Height = (float)(slideHeight * 0.8);
                                    tableOnSlide.Left = (slideWidth - tableOnSlide.Width) / 2;
                                    tableOnSlide.Top = (slideHeight - tableOnSlide.Height) / 2;
                                }
                        }
            }
        }

        // 删除当前文稿自定义动画
        public static void RemoveAllAnimations()
        {
            var application = Globals.ThisAddIn.Application;
            var selection = application.ActiveWindow.Selection;

            // Effects are copied into a list before deletion so the main sequence can be emptied
            // without skipping entries. Only slides in the current selection are affected.
            foreach (Microsoft.Office.Interop.PowerPoint.Slide currentSlide in selection.SlideRange)
                foreach (Effect animationEffect in currentSlide.TimeLine.MainSequence.Cast<Effect>().ToList())
                {
                    animationEffect.Exit = Microsoft.Office.Core.MsoTriState.msoTrue;
                    animationEffect.Delete();
                }
        }

        // 删除提取的素材中含有指定文本的对象
        private static void DeleteObjectsWithText(Microsoft.Office.Interop.PowerPoint.Slide slide, string searchText)
        {
            // Uses the same snapshot-then-delete substring search as DeleteObjectsContainingText,
            // as a static helper that takes the search text as a parameter.
            foreach (Shape shape in slide.Shapes.Cast<Shape>().ToList())
                if (shape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                    if (shape.TextFrame.TextRange.Find(searchText, 0, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse) != null)
                        shape.Delete();
        }
    }
}
