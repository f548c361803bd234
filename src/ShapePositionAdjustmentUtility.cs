/*
 * Resizes each shape in a PowerPoint selection by pushing one edge, or two opposite edges, outward
 * by a given distance while the rest of the shape stays in place. Each static method walks the
 * selection's ShapeRange and changes Left or Top together with Width or Height, so a negative
 * distance pulls edges inward.
 */
namespace LorbeTec.Utils
{
    public class ShapePositionAdjustmentUtility
    {
        /// <summary>
        /// 調整左邊界
        /// </summary>
        public static void AdjustLeftEdge(Microsoft.Office.Interop.PowerPoint.Selection selection, float distance)
        {
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in selection.ShapeRange)
            {
                // Shifting Left out and widening by the same amount keeps the right edge fixed;
                // e.g. Left 100, Width 50, distance 10 gives Left 90, Width 60, right edge still
                // 150.
                shape.Left -= distance;
                shape.Width += distance;
            }
        }

        // 調整右邊界
        public static void AdjustRightEdge(Microsoft.Office.Interop.PowerPoint.Selection selection, float distance)
        {
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in selection.ShapeRange)
            {
                shape.Width += distance; // 只需增加寬度即可實現右邊界調整
            }
        }

        // 調整下邊界
        public static void AdjustBottomEdge(Microsoft.Office.Interop.PowerPoint.Selection selection, float distance)
        {
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in selection.ShapeRange)
            {
                shape.Height += distance; // 只需增加高度即可實現下邊界調整
            }
        }

        // 調整上邊界
        public static void AdjustTopEdge(Microsoft.Office.Interop.PowerPoint.Selection selection, float distance)
        {
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in selection.ShapeRange)
            {
                // Same pairing as the left edge, vertically, so Top plus Height, the bottom edge,
                // is unchanged.
                shape.Top -= distance;
                shape.Height += distance;
            }
        }

        /// <summary>
        /// 以水平中心點拉伸
        /// </summary>
        public static void AdjustCenterHorizontal(Microsoft.Office.Interop.PowerPoint.Selection selection, float distance)
        {
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in selection.ShapeRange)
            {
                // Width grows by twice the shift so the center holds; e.g. Left 100, Width 50
                // (center 125), distance 10 gives Left 90, Width 70, center still 125.
                shape.Left -= distance;
                shape.Width += distance * 2; // 左右各延伸 distance
            }
        }

        /// <summary>
        /// 以垂直中心點拉伸
        /// </summary>
        public static void AdjustCenterVertical(Microsoft.Office.Interop.PowerPoint.Selection selection, float distance)
        {
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in selection.ShapeRange)
            {
                // Vertical counterpart of the horizontal case, keeping Top plus half the Height
                // unchanged.
                shape.Top -= distance;
                shape.Height += distance * 2; // 上下各延伸 distance
            }
        }
    }
}
