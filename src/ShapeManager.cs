/*
 * Layout tools that act on PowerPoint's current selection: reorder, resize, align and distribute
 * shapes, fit a smaller shape inside a larger one by a margin or a scale, merge texts into one
 * shape, and split one shape's text into copies. Most methods read Selection.ShapeRange, which is
 * 1-based, and write Left, Top, Width or Height straight onto the live shapes. The first shape in
 * the range usually serves as the reference. Bounds holds position snapshots, and methods that
 * need the active slide reach it through Globals.ThisAddIn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using System.Runtime.CompilerServices;

namespace LorbeTec.Utils
{
    /// <summary>
    /// Holds only static methods and the nested Bounds type. It keeps no state between calls.
    /// </summary>
    public  class ShapeManager
    {

        // 调用 排序
        public static void RearrangeShapes(Microsoft.Office.Interop.PowerPoint.Selection selection, bool isHorizontal)
        {
            // 选定的几个shape按照主轴方向重排，主轴首尾形状位置不变
            // 把 选定形状 的左上角位置存入列表 
            List<Bounds> shapePositions = new List<Bounds>();
            // Positions are copied before any shape moves, because the loop below overwrites the
            // same live Left and Top values. Width and Height stay 0 in these snapshots.
            foreach (Shape shape in selection.ShapeRange)
            {
                shapePositions.Add(new Bounds { Left = shape.Left, Top = shape.Top });
            }

            // 按照左上角位置进行排序
            if (isHorizontal)
            {
                // Only the list of positions is sorted, not the shapes, so the i-th shape in
                // selection order gets the i-th smallest position. For example, shapes selected
                // with Left 300, 100 and 200 get 100, 200 and 300 in that order.
                shapePositions.Sort((s1, s2) => s1.Left.CompareTo(s2.Left));
            }
            else
            {
                // Both coordinates of each slot are copied below, so a vertical sort also moves
                // Left along with Top.
                shapePositions.Sort((s1, s2) => s1.Top.CompareTo(s2.Top));
            }

            //重新排序选定的形状
            int count = selection.ShapeRange.Count;
            for (int i = 0; i < count; i++)
            {
                // ShapeRange is 1-based while the list is 0-based, hence i + 1. The counts match
                // because the list was filled from this same range.
                selection.ShapeRange[i + 1].Left = shapePositions[i].Left;
                selection.ShapeRange[i + 1].Top = shapePositions[i].Top;
            }
        }


        //调用
        public static void TextFrameAutoSize(Microsoft.Office.Interop.PowerPoint.Selection selection, MsoAutoSize autoSize = MsoAutoSize.msoAutoSizeNone)
        {
            foreach (Shape shape in selection.ShapeRange)
            {
                // Every selected shape gets the same setting. The default msoAutoSizeNone turns
                // autosizing off.
                shape.TextFrame2.AutoSize = autoSize;
            }
        }





        // 按照第一个shape的内容合并所有shape
        public static void ConcatenateTextAndReplaceFirstShape(Microsoft.Office.Interop.PowerPoint.Selection selection, string separator = " ")
        {
            // With fewer than two shapes there is nothing to merge, and nothing is changed.
            if (selection.ShapeRange.Count < 2)
                return;

            // 取第一个形状的文本
            string mergedText = selection.ShapeRange[1].TextFrame.TextRange.Text;
            // The totals start from the first shape and add each later shape's size, whatever
            // their positions. Widths of 100, 80 and 60 give 240.
            float selectTotalWidth = selection.ShapeRange[1].Width;
            float selectTotalHeight = selection.ShapeRange[1].Height;
            // 拼接后续形状的文本
            for (int i = 2; i <= selection.ShapeRange.Count; i++)
            {
                // The separator goes only between texts: "A", "B" and "C" with " " become "A B C".
                mergedText += separator + selection.ShapeRange[i].TextFrame.TextRange.Text;
                selectTotalWidth = selectTotalWidth + selection.ShapeRange[i].Width;
                selectTotalHeight = selectTotalHeight + selection.ShapeRange[i].Height;


            }


            // 设置第一个形状的文本
            selection.ShapeRange[1].TextFrame.TextRange.Text = mergedText;



            // Only the default single space widens the first shape to the summed width. Any other
            // separator, such as a line break, sets the summed height instead and leaves the width
            // as it was.
            if (separator == " ")
            {
                selection.ShapeRange[1].Width = selectTotalWidth;
            }
            else
            {
                selection.ShapeRange[1].Height = selectTotalHeight;
            }




            // 删除其他形状
            for (int i = selection.ShapeRange.Count; i >1; i--)
            {
                // Deletes from the end down to index 2, so each removal leaves the indexes still
                // to visit unchanged. Only the first shape, now holding the merged text, remains.
                selection.ShapeRange[i].Delete();
            }
        }

        // 将 组合形状 打散
        public static void UngroupShapes(Microsoft.Office.Interop.PowerPoint.Selection selection)
        {
            // Any exception while ungrouping is caught and ignored, so groups already split stay
            // split and no message appears.
            try
            {
                foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in selection.ShapeRange)
                {
                    if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                    {
                        // Only group shapes are split. Select with msoTrue replaces the current
                        // selection with the new pieces.
                        shape.Ungroup().Select(MsoTriState.msoTrue);
                    }
                }
            }
            catch (Exception)
            {
            }
        }



        // 大色块按留白 扩展 
        public static void AdaptShapesByMargin(Microsoft.Office.Interop.PowerPoint.Selection selection, float margin,string type = "all")
        {

            var shapes = selection.ShapeRange;
            // The fitting methods compare exactly two shapes. Any other count shows an information
            // box and changes nothing.
            if (shapes.Count != 2)
            {

                MessageBox.Show("请选中2个形状或文本框！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return; // 确保选择了两个形状
            }

            // A type other than "width", "height" or "all" does nothing. "all" runs the width pass
            // and then the height pass, and together they inset the small shape by margin on every
            // side. A large shape at (0,0) sized 400x300 with margin 10 leaves the small one
            // 380x280 at (10,10).
            switch (type)
            {
                case "width":
                    AdaptShapesWidthByMargin(selection, margin);
                    break;
                case "height":
                    AdaptShapesHeightByMargin(selection, margin);
                    break;
                case "all":
                    AdaptShapesWidthByMargin(selection, margin);
                    AdaptShapesHeightByMargin(selection, margin);
                    break;
            }
            
        }


        // 按宽度 适应 大的色块
        public static void AdaptShapesWidthByMargin(Microsoft.Office.Interop.PowerPoint.Selection selection, float margin)
        {

            var shapes = selection.ShapeRange;

            var shape1 = shapes[1];
            var shape2 = shapes[2];

            // Areas are truncated to long before comparing. On a tie shape2 counts as large:
            // 100x50 and 50x100 both give 5000, so shape2 is large.
            long shape1Size = (long)(shape1.Width * shape1.Height);
            long shape2Size = (long)(shape2.Width * shape2.Height);

            Shape myShapeLarge, myShapeSmall;
            if (shape1Size > shape2Size)
            {
                myShapeLarge = shape1;
                myShapeSmall = shape2;
            }
            else
            {
                myShapeLarge = shape2;
                myShapeSmall = shape1;
            }

            // The width is inset by margin on both sides: a large width of 400 and a margin of 10
            // give 380.
            myShapeSmall.Width = myShapeLarge.Width - 2 * margin;

            // adjust the small shape's position
            myShapeSmall.Left = myShapeLarge.Left + margin;
            // Bottom-aligns the small shape margin above the large one's bottom. With large Top 0
            // and Height 300, small height 50 and margin 10, Top becomes 240.
            myShapeSmall.Top =  myShapeLarge.Top + myShapeLarge.Height - (myShapeSmall.Height+margin);

        }


        // 按高度 适应 大的色块
        public static void AdaptShapesHeightByMargin(Microsoft.Office.Interop.PowerPoint.Selection selection, float margin)
        {

            var shapes = selection.ShapeRange;

            var shape1 = shapes[1];
            var shape2 = shapes[2];

            long shape1Size = (long)(shape1.Width * shape1.Height);
            long shape2Size = (long)(shape2.Width * shape2.Height);

            Shape myShapeLarge, myShapeSmall;
            // Same choice as the width pass: a tie or a larger second shape makes shape2 the large
            // one.
            if (shape1Size > shape2Size)
            {
                myShapeLarge = shape1;
                myShapeSmall = shape2;
            }
            else
            {
                myShapeLarge = shape2;
                myShapeSmall = shape1;
            }

            // Insets the height by margin at top and bottom: a large height of 300 and a margin of
            // 10 give 280.
            myShapeSmall.Height = myShapeLarge.Height - 2 * margin;

            // adjust the small shape's position
            myShapeSmall.Top = myShapeLarge.Top + margin;
            // Right-aligns the small shape margin inside the large one's right edge. With large
            // Left 0 and Width 400, small width 100 and margin 10, Left becomes 290.
            myShapeSmall.Left = myShapeLarge.Left + myShapeLarge.Width - (myShapeSmall.Width + margin);

        }


        // 按宽度 比例 适应 大的色块
        public static void AdaptShapesWidthByScale(Microsoft.Office.Interop.PowerPoint.Selection selection, float scale)
        {

            var shapes = selection.ShapeRange;
            // This scale variant does its own two-shape check because it does not go through
            // AdaptShapesByMargin.
            if (shapes.Count != 2)
            {

                MessageBox.Show("请选中2个形状或文本框！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return; // 确保选择了两个形状
            }

            var shape1 = shapes[1];
            var shape2 = shapes[2];

            long shape1Size = (long)(shape1.Width * shape1.Height);
            long shape2Size = (long)(shape2.Width * shape2.Height);

            Shape myShapeLarge, myShapeSmall;
            if (shape1Size > shape2Size)
            {
                myShapeLarge = shape1;
                myShapeSmall = shape2;
            }
            else
            {
                myShapeLarge = shape2;
                myShapeSmall = shape1;
            }

            // Only the width of the smaller shape is set here, and nothing is moved.
            AdaptWidthToLargeShape(myShapeSmall, myShapeLarge, scale);
        }


        // 按高度 比例 适应 大的色块
        public static void AdaptShapesHeightByScale(Microsoft.Office.Interop.PowerPoint.Selection selection, float scale)
        {

            var shapes = selection.ShapeRange;
            if (shapes.Count != 2)
            {

                MessageBox.Show("请选中2个形状或文本框！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return; // 确保选择了两个形状
            }

            var shape1 = shapes[1];
            var shape2 = shapes[2];

            long shape1Size = (long)(shape1.Width * shape1.Height);
            long shape2Size = (long)(shape2.Width * shape2.Height);

            Shape myShapeLarge, myShapeSmall;
            if (shape1Size > shape2Size)
            {
                myShapeLarge = shape1;
                myShapeSmall = shape2;
            }
            else
            {
                myShapeLarge = shape2;
                myShapeSmall = shape1;
            }

            // Only the height of the smaller shape is set here, and nothing is moved.
            AdaptHeightToLargeShape(myShapeSmall, myShapeLarge, scale);
        }



        // 按 比例 调整 宽度
        public static void AdaptWidthToLargeShape(Shape myShapeSmall, Shape myShapeLarge, float scale)
        {
            // The scale multiplies the large shape's width: 0.5 with a width of 400 gives 200, 1
            // gives equal widths, and values above 1 make the small shape the wider one.
            float adjustedWidth = myShapeLarge.Width * scale;
            // 设置小形状的宽度
            myShapeSmall.Width = adjustedWidth;

        }

        // 按 比例 调整 高度
        public static void AdaptHeightToLargeShape(Shape myShapeSmall, Shape myShapeLarge, float scale)
        {
            // The scale multiplies the large shape's height: 0.25 with a height of 400 gives 100.
            float adjustedHight = myShapeLarge.Height * scale;
            // 设置小形状的高度
            myShapeSmall.Height = adjustedHight;
        }




        // 水平居中 多个shape的中心线 与slide 的垂直中心线 对齐  或 将多个shape居中排列
        public static void AlignHorizontallyCenter(Microsoft.Office.Interop.PowerPoint.Selection selection)
        {

            Shape topShape = selection.ShapeRange[1];

            // A single shape has its Top set so that its vertical middle meets the middle of the
            // master's Height. A master height of 540 and a shape height of 100 give Top 220.
            if (selection.ShapeRange.Count == 1)
            {
                // 将 Globals.ThisAddIn.Application.ActiveWindow.View.Slide 转换为 Slide
                Slide currentSlide = (Slide)Globals.ThisAddIn.Application.ActiveWindow.View.Slide;

                // 获取 slide 的高度
                float slideHeight = currentSlide.Master.Height; // Height是 母版的 宽高 


                // 计算 top shape 高度的一半
                float topShapeHalfHeight = topShape.Height / 2;

                // 计算 top shape 的位置
                topShape.Top = slideHeight / 2 - topShapeHalfHeight;
            }
            else
            {
                // 计算垂直中心线
                float verticalCenter = topShape.Top + topShape.Height / 2;

                foreach (Shape shape in selection.ShapeRange)
                {
                    // Every shape's vertical middle moves to the first shape's middle. With first
                    // Top 100 and Height 60 the middle is 130, so a shape 20 high gets Top 120.
                    // The first shape keeps its place.
                    shape.Top = verticalCenter - shape.Height / 2;
                }
            }

        }

        // 垂直居中 多个shape的 左右线中线 与slide 的水平中心线 对齐  或 将多个shape居中排列
        public static void AlignVerticallyCenter(Microsoft.Office.Interop.PowerPoint.Selection selection)
        {

            Shape leftShape = selection.ShapeRange[1];

            // A single shape is centered across the master's Width. A width of 960 and a shape 200
            // wide give Left 380.
            if (selection.ShapeRange.Count == 1)
            {

                // 将 Globals.ThisAddIn.Application.ActiveWindow.View.Slide 转换为 Slide
                Slide currentSlide = (Slide)Globals.ThisAddIn.Application.ActiveWindow.View.Slide;

                // 获取 slide 的宽度
                float slideWidth = currentSlide.Master.Width; // Width 母版的 宽高

                // 计算左侧 shape 宽度的一半
                float leftShapeHalfWidth = leftShape.Width / 2;

                // 计算左侧 shape 的位置
                leftShape.Left = slideWidth / 2 - leftShapeHalfWidth;
            }
            else
            {
                // 计算水平中心线
                float horizontalCenter = leftShape.Left + leftShape.Width / 2;

                foreach (Shape shape in selection.ShapeRange)
                {
                    // Every shape's horizontal middle moves to the first shape's middle, and only
                    // Left changes.
                    shape.Left = horizontalCenter - shape.Width / 2;
                }
            }

            


        }


        // 调整shape对应textframe 属性 
        public static void AdjustTextProperties(Microsoft.Office.Interop.PowerPoint.Selection selection, 
            MsoVerticalAnchor verticalAlignment, 
            PpParagraphAlignment ppParagraphAlignment, 
            float margin) 
        {

            foreach (Shape shape in selection.ShapeRange)
            {
                // The aspect ratio lock is turned off and stays off after this method.
                shape.LockAspectRatio = MsoTriState.msoFalse;

                // 设置shape段落 自动换行
                shape.TextFrame.VerticalAnchor = verticalAlignment;
                // The alignment applies to every paragraph in the shape's text.
                shape.TextFrame.TextRange.ParagraphFormat.Alignment = ppParagraphAlignment;
                shape.TextFrame.TextRange.ParagraphFormat.WordWrap = MsoTriState.msoTrue;

                // 调整shape段落 边框
                shape.TextFrame.MarginBottom = margin;
                // The same inner margin is used on all four sides.
                shape.TextFrame.MarginLeft = margin;
                shape.TextFrame.MarginRight = margin;
                shape.TextFrame.MarginTop = margin;
            }
        }


        // 等宽 调整  shape 都等宽 取第一个形状的宽度
        public static void EqualizeShapesWidth(Microsoft.Office.Interop.PowerPoint.Selection selection)
        {
            // Only this method guards against a null selection or range before reading it.
            if (selection == null) return;
            if (selection.ShapeRange == null) return;
            

            if (selection.ShapeRange.Count < 2)
                return;

            Shape firstShape = selection.ShapeRange[1];
            float width = firstShape.Width;

            foreach (Shape shape in selection.ShapeRange)
            {
                // With the lock on, PowerPoint would also rescale Height when Width is set, so it
                // is turned off first. The first shape is set to its own width.
                shape.LockAspectRatio = MsoTriState.msoFalse;
                shape.Width = width;
            }
        }


        // 等高 调整 shape 都等高 取第一个形状的高度
        public static void EqualizeShapesHeight(Microsoft.Office.Interop.PowerPoint.Selection selection)
        {
            if (selection.ShapeRange.Count < 2)
                return;

            Shape firstShape = selection.ShapeRange[1];
            float height = firstShape.Height;

            foreach (Shape shape in selection.ShapeRange)
            {
                // Unlocked so that setting Height leaves Width as it is.
                shape.LockAspectRatio = MsoTriState.msoFalse;
                shape.Height = height;
            }
        }



        // 等宽等高调整 shape 都等宽等高 取第一个形状的宽高
        public static void EqualizeShapesSize(Microsoft.Office.Interop.PowerPoint.Selection selection)
        {
            if (selection.ShapeRange.Count < 2)
                return;

            Shape firstShape = selection.ShapeRange[1];
            float width = firstShape.Width;
            float height = firstShape.Height;

            foreach (Shape shape in selection.ShapeRange)
            {
                shape.LockAspectRatio = MsoTriState.msoFalse;
                // Both sizes are taken from the first shape before the loop, so changing the first
                // shape does not change the target.
                shape.Width = width;
                shape.Height = height;
            }

            
        }



        // 水平均分 方法1 保持首尾位置不变  首个shape在水平方向移动 后续的shape根据前一个shape的位置间隔一段距离
        public static void DistributeHorizontally(Microsoft.Office.Interop.PowerPoint.Selection selection, float spacing)
        {

            if (selection.ShapeRange.Count < 2)
                return;
            // Negative spacing is rejected and nothing moves. A spacing of 0 butts the shapes edge
            // to edge.
            if (spacing < 0)
                return;

            // The first shape stays put and the rest chain off it in selection order, not screen
            // order. With first Left 50 and Width 100, spacing 20 and a second shape 80 wide, the
            // second gets Left 170 and the third 270.
            float previousRight = selection.ShapeRange[1].Left + selection.ShapeRange[1].Width;

            for (int i = 2; i <= selection.ShapeRange.Count; i++)
            {
                selection.ShapeRange[i].Left = previousRight + spacing; // 设置当前 shape的 左侧位置 = 与前一shape的右侧间隔spacing
                previousRight = selection.ShapeRange[i].Left + selection.ShapeRange[i].Width; // 将当前确定的右侧位置作为后一shape 左侧的参考
            }
        }

        // 垂直均分 方法1 保持首尾位置不变  首个shape在垂直方向移动 后续的shape根据前一个shape的位置间隔一段距离
        public static void DistributeVertically(Microsoft.Office.Interop.PowerPoint.Selection selection, float spacing)
        {

            if (selection.ShapeRange.Count < 2)
                return;
            if (spacing < 0)
                return;

            // Vertical chain from the first shape's bottom: Top 50 and Height 40 with spacing 10
            // put the second Top at 100.
            float previousBottom = selection.ShapeRange[1].Top + selection.ShapeRange[1].Height;

            for (int i = 2; i <= selection.ShapeRange.Count; i++)
            {
                selection.ShapeRange[i].Top = previousBottom + spacing; // 设置当前形状的顶部位置 = 上一形状底部 + 间隔
                previousBottom = selection.ShapeRange[i].Top + selection.ShapeRange[i].Height; // 更新上一形状的底部位置
            }
        }


        // 水平对齐并按间距排列
        public static void AlignHorizontallyAndDistribute(Microsoft.Office.Interop.PowerPoint.Selection selection, float spacing)
        {

            // Negative spacing is not rejected here, so neighbours overlap by that amount. Only
            // Left changes.
            if (selection.ShapeRange.Count < 2)
                return;
            
            Shape firstShape = selection.ShapeRange[1];
            float previousRight = firstShape.Left + firstShape.Width + spacing; // 移动第二个shape 位置时以 此处的previousRight 为参照

            // i runs from 1 to Count - 1 and the shape used is i + 1, so shapes 2 through Count
            // are moved.
            for (int i = 1; i < selection.ShapeRange.Count; i++)
            {
                Shape shape = selection.ShapeRange[i+1];
                shape.Left = previousRight;
                previousRight = shape.Left + shape.Width + spacing; // 移动后续形状位置时以 此处的previousRight 为参照
            }
        }

        // 垂直对齐并按间距排列
        public static void AlignVerticallyAndDistribute(Microsoft.Office.Interop.PowerPoint.Selection selection, float spacing)
        {

            if (selection.ShapeRange.Count < 2)
                return;

            Shape firstShape = selection.ShapeRange[1];
            // The spacing is already added, so the loop assigns previousBottom directly. Only Top
            // changes.
            float previousBottom = firstShape.Top + firstShape.Height + spacing;

            for (int i = 1; i < selection.ShapeRange.Count; i++)
            {
                Shape shape = selection.ShapeRange[i+1];
                shape.Top = previousBottom;
                previousBottom = shape.Top + shape.Height + spacing;
            }
        }



        // 获取页面中所有的形状及其坐标信息
        public static List<Bounds> GetShapeBounds(Slide slide)
        {

            List<Bounds> shapeBoundsList = new List<Bounds>();

            // Covers every shape on the slide in the slide's own order, whatever the selection is.
            // An empty slide gives an empty list.
            foreach (Shape shape in slide.Shapes)
            {
                Bounds bounds = new Bounds
                {
                    Left = shape.Left,
                    Top = shape.Top,
                    Width = shape.Width,
                    Height = shape.Height
                };

                shapeBoundsList.Add(bounds);
            }

            return shapeBoundsList;
        }

        // 把 选中的形状 均匀分隔为指定数量
        public static void SplitShapeUniformly(Shape shape, string text, string[] delimiter, bool isHorizontal,float distance, bool groupAfterSplit = true)
        {
            // 选中单独的shape
            // 识别出text
            // 用splitstring 识别出 列表
            // 在当前页拷贝对应数量的shape
            // 拷贝的shape插入对应的值



            Slide slide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
            // A null shape does nothing. The original shape is never removed in either branch.
            if (shape != null)
            {
                // 分割符 
                string[] parts = text.Split(delimiter, StringSplitOptions.None);
                // Puts the shape on the clipboard once, replacing what was there, so each Paste
                // below inserts a fresh copy.
                shape.Copy();


                if (!isHorizontal) // 垂直方向
                {
                    List<string> shapeNames = new List<string>();

                    // Split with None keeps empty parts, so "A|B|" makes three copies and the last
                    // one has empty text.
                    for (int i = 0; i < parts.Length; i++)
                    {
                        slide.Shapes.Paste();
                        // The pasted shape is taken as the last one in the slide's collection.
                        Shape newShape = slide.Shapes.Range(slide.Shapes.Count)[1];
                        // Each copy is offset by its own height plus 5 points. The group is then
                        // squeezed to the original's height.
                        newShape.Top = shape.Top + i * newShape.Height + i * 5; // 设置位置
                        newShape.Left = shape.Left;
                        newShape.TextFrame2.TextRange.Text = parts[i]; // 设置文本

                        // 设置 shape的名字
                        newShape.Name = newShape.GetType().ToString() + ':'+ newShape.Id.ToString();

                        // 形状名字认定
                        shapeNames.Add(newShape.Name);
                    }

                    // 只有一个形状时无法组合，留下这一个拷贝
                    if (shapeNames.Count == 1)
                        return;

                    // Each copy was given a name built from its Id, which is unique on the slide,
                    // so Range by names picks exactly the pasted copies.
                    Shape groupedShape = slide.Shapes.Range(shapeNames.ToArray()).Group();

                    // Three parts of an original 40 high stack to 3*40 + 2*5 = 130, and the group
                    // is scaled back to 40.
                    groupedShape.Height = shape.Height; // 设置 group后的高度

                    // After ungrouping, the copies keep the size and positions the group resize
                    // gave them.
                    if (!groupAfterSplit)
                        groupedShape.Ungroup();

                }
                else
                {
                    List<string> shapeNames = new List<string>();

                    for (int i = 0; i < parts.Length; i++)
                    {
                        slide.Shapes.Paste();
                        Shape newShape = slide.Shapes.Range(slide.Shapes.Count)[1];
                        newShape.Top = shape.Top;
                        // Copies go rightward, each offset by its own width plus 5 points, in the
                        // same row as the original.
                        newShape.Left = shape.Left + i * newShape.Width + i * 5; // 设置位置
                        newShape.TextFrame2.TextRange.Text = parts[i]; // 设置文本

                        // 设置 shape的名字
                        newShape.Name = newShape.Id.ToString();

                        // 形状名字认定
                        shapeNames.Add(newShape.Name);
                    }

                    // 只有一个形状时无法组合，留下这一个拷贝
                    if (shapeNames.Count == 1)
                        return;

                    // With two parts of width 100 the row spans 205, and the group is scaled back
                    // to 100.
                    Shape groupedShape = slide.Shapes.Range(shapeNames.ToArray()).Group();

                    // 设置 group后的宽度
                    groupedShape.Width = shape.Width;

                    // 是否解散group
                    if (!groupAfterSplit)
                        groupedShape.Ungroup();
                }


            }



        }




        /// <summary>
        /// Plain holder for position and size. RearrangeShapes fills only Left and Top, while
        /// GetShapeBounds fills all four.
        /// </summary>
        public class Bounds
        {
            public float Left { get; set; }
            public float Top { get; set; }
            public float Width { get; set; }
            public float Height { get; set; }
        }



        // 按文字 分隔 复制当前shape 为多个shape
        public static void SplitTextAndDuplicateShapes(Shape selectedShape, string text, string[] delimiter, bool isHorizontal, float distance)
        {
            // The array form lets several delimiters split the text, and the bool is turned into
            // the direction string that DuplicateShapePerSegment expects.
            DuplicateShapePerSegment(selectedShape, text.Split(delimiter, StringSplitOptions.None), isHorizontal ? "horizontal" : "vertical", distance);
        }

        public static void SplitTextAndDuplicateShapes(Shape selectedShape, string text, string delimiter, string direction, float distance)
        {
            // The direction string is passed through, so a value other than horizontal or vertical
            // leaves each copy wherever Duplicate placed it.
            string[] textSegments = text.Split(new[] { delimiter }, StringSplitOptions.None);
            DuplicateShapePerSegment(selectedShape, textSegments, direction, distance);
        }

        /// <summary>
        /// Makes one copy per segment, keeping empty segments. The original shape stays where it
        /// is.
        /// </summary>
        private static void DuplicateShapePerSegment(Shape selectedShape, string[] textSegments, string direction, float distance)
        {
            for (int i = 0; i < textSegments.Length; i++)
            {
                // Duplicate the selected shape
                Shape duplicateShape = selectedShape.Duplicate()[1];
                duplicateShape.TextFrame.TextRange.Text = textSegments[i];

                // Calculate the position of the new shape based on the direction and distance
                float newLeft = 0;
                float newTop = 0;
                // Positions are absolute from the slide's top-left corner, not from the original.
                // With width 100 and distance 10, copies sit at Left 0, 110 and 220 with Top 0.
                if (direction.ToLower() == "horizontal")
                {
                    newLeft += i * (duplicateShape.Width + distance);
                    duplicateShape.Left = newLeft;
                    duplicateShape.Top = 0;
                }
                else if (direction.ToLower() == "vertical")
                {
                    // Vertical copies stack from Top 0 at i * (height + distance), with Left 0.
                    newTop += i * (duplicateShape.Height + distance);
                    duplicateShape.Top = newTop;
                    duplicateShape.Left = 0;
                }

                // Select the new shape
                duplicateShape.Select(MsoTriState.msoTrue);


            }
        }


        public static Shape GetSelectedShape()
        {
            Selection selection = Globals.ThisAddIn.Application.ActiveWindow.Selection;
            // Only a shape selection returns its first shape. Any other selection type, such as
            // text being edited or slides, returns null.
            if (selection.Type == PpSelectionType.ppSelectionShapes)
            {
                // Get the selected shape
                return selection.ShapeRange[1];

            }
            else
            {
                
                return null;
            }
        }
    }
}
