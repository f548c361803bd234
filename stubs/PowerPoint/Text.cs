// A stand-in for PowerPoint: a shape's text, kept in memory. No text is rendered.
using System;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpParagraphAlignment
    {
        ppAlignLeft,
        ppAlignCenter
    }

    public class TextFrame
    {
        internal TextFrame(Shape shape)
        {
            TextRange = new TextRange(shape, string.Empty, new Font(), new ParagraphFormat());
        }

        public TextRange TextRange { get; private set; }
        public MsoVerticalAnchor VerticalAnchor { get; set; }
        public float MarginLeft { get; set; }
        public float MarginTop { get; set; }
        public float MarginRight { get; set; }
        public float MarginBottom { get; set; }

        // Set through TextFrame2.
        internal MsoAutoSize AutoSize { get; set; }

        internal TextFrame Clone(Shape shape)
        {
            TextFrame copy = (TextFrame)MemberwiseClone();
            copy.TextRange = new TextRange(shape, TextRange.Text, TextRange.Font.Clone(), TextRange.ParagraphFormat.Clone());
            return copy;
        }
    }

    public class TextRange
    {
        private readonly Shape shape;

        internal TextRange(Shape shape, string text, Font font, ParagraphFormat paragraphFormat)
        {
            this.shape = shape;
            Text = text;
            Font = font;
            ParagraphFormat = paragraphFormat;
        }

        public string Text { get; set; }
        public Font Font { get; private set; }
        public ParagraphFormat ParagraphFormat { get; private set; }

        // A substring search from the position after, case-insensitive unless matchCase is msoTrue.
        // Returns the found part of the text, or null when the text does not contain it.
        public TextRange Find(string findWhat, int after, MsoTriState matchCase, MsoTriState wholeWords)
        {
            int at = Text.IndexOf(findWhat, after, matchCase == MsoTriState.msoTrue ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            if (at < 0)
                return null;
            return new TextRange(shape, Text.Substring(at, findWhat.Length), Font, ParagraphFormat);
        }

        // Enters text editing in the shape, as a click into its text does.
        public void Select()
        {
            shape.Window.Selection.SelectText(shape);
        }
    }

    public class Font
    {
        internal Font()
        {
            Size = 18;
            Name = "Arial";
        }

        // An RGB value.
        public int Color { get; set; }
        public float Size { get; set; }
        public string Name { get; set; }

        internal Font Clone()
        {
            return (Font)MemberwiseClone();
        }
    }

    public class ParagraphFormat
    {
        public PpParagraphAlignment Alignment { get; set; }
        public MsoTriState WordWrap { get; set; }

        internal ParagraphFormat Clone()
        {
            return (ParagraphFormat)MemberwiseClone();
        }
    }
}
