// A stand-in for PowerPoint: the Office core types that the add-in calls, kept in memory.
namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoFalse,
        msoTrue
    }

    public enum MsoShapeType
    {
        msoTextBox,
        msoTable,
        msoGroup
    }

    public enum MsoAutoSize
    {
        msoAutoSizeNone,
        msoAutoSizeShapeToFitText
    }

    public enum MsoVerticalAnchor
    {
        msoAnchorTop,
        msoAnchorMiddle
    }

    /// <summary>
    /// A second view of a shape's text frame: the same text, anchor and auto-size setting.
    /// </summary>
    public class TextFrame2
    {
        private readonly Microsoft.Office.Interop.PowerPoint.TextFrame frame;

        internal TextFrame2(Microsoft.Office.Interop.PowerPoint.TextFrame frame)
        {
            this.frame = frame;
        }

        public MsoTriState HasText
        {
            get { return frame.TextRange.Text.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
        }

        public Microsoft.Office.Interop.PowerPoint.TextRange TextRange
        {
            get { return frame.TextRange; }
        }

        // No shape is rendered, so auto-size stores its setting only.
        public MsoAutoSize AutoSize
        {
            get { return frame.AutoSize; }
            set { frame.AutoSize = value; }
        }

        public MsoVerticalAnchor VerticalAnchor
        {
            get { return frame.VerticalAnchor; }
            set { frame.VerticalAnchor = value; }
        }
    }
}
