using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

// Globals.ThisAddIn is one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorbeTec.Tests
{
    /// <summary>
    /// PowerPoint's part in the tests, played on its stand-in.
    /// </summary>
    internal static class Host
    {
        // A new presentation with the given number of slides, and the add-in started on it.
        public static Slides Start(int slideCount = 1)
        {
            Microsoft.Office.Interop.PowerPoint.Application app = new Microsoft.Office.Interop.PowerPoint.Application();
            Slides slides = app.Presentations.Add().Slides;
            for (int i = 1; i <= slideCount; i++)
                slides.Add(i);
            new ThisAddIn(app);
            return slides;
        }

        public static Slide First(this Slides slides)
        {
            return slides.Cast<Slide>().First();
        }

        public static Shape Box(this Slide slide, float left, float top, float width, float height, string text = "")
        {
            Shape shape = slide.Shapes.AddTextbox(left, top, width, height);
            shape.TextFrame.TextRange.Text = text;
            return shape;
        }

        // Selects the shapes as a click and shift-clicks would, and returns the selection.
        public static Selection Select(params Shape[] shapes)
        {
            foreach (Shape shape in shapes)
                shape.Select(shape == shapes[0] ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse);
            return Globals.ThisAddIn.Application.ActiveWindow.Selection;
        }

        public static string[] Texts(this Slide slide)
        {
            return slide.Shapes.Cast<Shape>().Select(shape => shape.TextFrame.TextRange.Text).ToArray();
        }

        // Runs the call and closes the message box it shows; returns the box's text, or null when
        // it showed none.
        public static string MessageOf(Action call)
        {
            string text = null;
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    Form box = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault();
                    if (box == null)
                        return;
                    // The message itself is drawn, not held by a control: Mono's box keeps it here.
                    text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    box.Close();
                };
                timer.Start();
                call();
            }
            return text;
        }

        // Writes a .pptx file with one slide per entry, whose notes slide holds the slide image
        // first and the notes text second; a null entry makes a slide without notes.
        public static string WritePptx(params string[] notes)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "deck.pptx");
            using (var document = PresentationDocument.Create(file, DocumentFormat.OpenXml.PresentationDocumentType.Presentation))
            {
                PresentationPart part = document.AddPresentationPart();
                part.Presentation = new P.Presentation(new P.SlideIdList());
                uint id = 256;
                foreach (string note in notes)
                {
                    SlidePart slidePart = part.AddNewPart<SlidePart>();
                    slidePart.Slide = new P.Slide(new P.CommonSlideData(new P.ShapeTree()));
                    part.Presentation.SlideIdList.Append(new P.SlideId { Id = id++, RelationshipId = part.GetIdOfPart(slidePart) });
                    if (note != null)
                        slidePart.AddNewPart<NotesSlidePart>().NotesSlide = new P.NotesSlide(new P.CommonSlideData(new P.ShapeTree(
                            new P.Shape(),
                            new P.Shape(new P.TextBody(new A.Paragraph(new A.Run(new A.Text(note))))))));
                }
            }
            return file;
        }
    }

    internal class FloatEquality : IEqualityComparer<float>
    {
        public bool Equals(float x, float y)
        {
            return Math.Abs(x - y) < 0.001;
        }

        public int GetHashCode(float value)
        {
            return 0;
        }
    }
}
