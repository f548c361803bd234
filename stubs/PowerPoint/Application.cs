// A stand-in for PowerPoint: the application, its presentations and their windows, kept in memory.
// Presentations.Open reads a .pptx file's slides and notes with DocumentFormat.OpenXml.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSelectionType
    {
        ppSelectionNone,
        ppSelectionSlides,
        ppSelectionShapes,
        ppSelectionText
    }

    public class Application
    {
        public Application()
        {
            Presentations = new Presentations();
        }

        public Presentations Presentations { get; private set; }

        // The last presentation opened with a window.
        public Presentation ActivePresentation
        {
            get { return Presentations.Items.LastOrDefault(presentation => presentation.Window != null); }
        }

        public DocumentWindow ActiveWindow
        {
            get { return ActivePresentation.Window; }
        }

        public void Quit()
        {
            Presentations.Items.Clear();
        }
    }

    public class Presentations
    {
        internal List<Presentation> Items { get; } = new List<Presentation>();

        // A new, empty presentation in a window of its own.
        public Presentation Add()
        {
            return Add(new Presentation(this, string.Empty, true));
        }

        // Reads the file's slides in order, and each notes slide's shapes in file order with their
        // text, one paragraph to a line.
        public Presentation Open(string fileName, MsoTriState readOnly, MsoTriState untitled, MsoTriState withWindow)
        {
            Presentation presentation = new Presentation(this, System.IO.Path.GetFullPath(fileName), withWindow == MsoTriState.msoTrue);
            using (var document = DocumentFormat.OpenXml.Packaging.PresentationDocument.Open(fileName, false))
            {
                var part = document.PresentationPart;
                foreach (P.SlideId slideId in part.Presentation.SlideIdList.Elements<P.SlideId>())
                {
                    var slidePart = (DocumentFormat.OpenXml.Packaging.SlidePart)part.GetPartById(slideId.RelationshipId);
                    Slide slide = presentation.Slides.Add(presentation.Slides.Count + 1);
                    if (slidePart.NotesSlidePart == null)
                        continue;
                    foreach (P.Shape shape in slidePart.NotesSlidePart.NotesSlide.Descendants<P.Shape>())
                        slide.NotesPage.Shapes.AddTextbox(0, 0, 0, 0).TextFrame.TextRange.Text =
                            string.Join("\r", shape.Descendants<A.Paragraph>().Select(paragraph => string.Concat(paragraph.Descendants<A.Text>().Select(text => text.Text))));
                }
            }
            return Add(presentation);
        }

        private Presentation Add(Presentation presentation)
        {
            Items.Add(presentation);
            return presentation;
        }
    }

    public class Presentation
    {
        private readonly Presentations presentations;

        internal Presentation(Presentations presentations, string fullName, bool withWindow)
        {
            this.presentations = presentations;
            Path = fullName.Length > 0 ? System.IO.Path.GetDirectoryName(fullName) : string.Empty;
            Slides = new Slides(this);
            Master = new Master { Width = 960, Height = 540 };
            if (withWindow)
                Window = new DocumentWindow();
        }

        public Slides Slides { get; private set; }

        // The folder of the file; empty while the presentation has none.
        public string Path { get; private set; }

        internal Master Master { get; private set; }

        // Null when the presentation was opened without a window.
        internal DocumentWindow Window { get; private set; }

        public void Close()
        {
            presentations.Items.Remove(this);
        }
    }

    public class DocumentWindow
    {
        internal DocumentWindow()
        {
            View = new View();
            Selection = new Selection(View);
        }

        public Selection Selection { get; private set; }
        public View View { get; private set; }
    }

    public class View
    {
        // The slide the window shows.
        public object Slide { get; internal set; }
    }

    public class Selection
    {
        private readonly View view;
        private readonly List<Shape> shapes = new List<Shape>();
        private readonly List<Slide> slides = new List<Slide>();

        internal Selection(View view)
        {
            this.view = view;
        }

        public PpSelectionType Type { get; private set; }

        public ShapeRange ShapeRange
        {
            get { return new ShapeRange(shapes); }
        }

        // The selected slides, else the slide the window shows.
        public SlideRange SlideRange
        {
            get { return new SlideRange(Type == PpSelectionType.ppSelectionSlides ? slides : new List<Slide> { (Slide)view.Slide }); }
        }

        internal void SelectShape(Shape shape, bool replace)
        {
            Select(PpSelectionType.ppSelectionShapes, replace, shape);
        }

        internal void SelectText(Shape shape)
        {
            Select(PpSelectionType.ppSelectionText, true, shape);
        }

        internal void SelectSlides(IEnumerable<Slide> selected)
        {
            Select(PpSelectionType.ppSelectionSlides, true, null);
            slides.AddRange(selected);
            view.Slide = slides[0];
        }

        // Selecting shapes or text shows their slide; anything else selected before is let go.
        private void Select(PpSelectionType type, bool replace, Shape shape)
        {
            if (replace || Type != type)
            {
                shapes.Clear();
                slides.Clear();
            }
            Type = type;
            if (shape == null)
                return;
            shapes.Add(shape);
            view.Slide = shape.Parent;
        }
    }
}
