// A stand-in for PowerPoint: a presentation's slides, their notes and animations, kept in memory.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Slides : IEnumerable
    {
        private readonly Presentation presentation;
        private readonly List<Slide> items = new List<Slide>();

        internal Slides(Presentation presentation)
        {
            this.presentation = presentation;
        }

        public int Count
        {
            get { return items.Count; }
        }

        // A window that shows no slide yet shows the first one added.
        public Slide Add(int index)
        {
            Slide slide = new Slide(presentation);
            items.Insert(index - 1, slide);
            if (presentation.Window != null && presentation.Window.View.Slide == null)
                presentation.Window.View.Slide = slide;
            return slide;
        }

        public SlideRange Range(params int[] indexes)
        {
            return new SlideRange(indexes.Select(index => items[index - 1]));
        }

        public IEnumerator GetEnumerator()
        {
            return items.ToList().GetEnumerator();
        }
    }

    public class SlideRange : IEnumerable
    {
        private readonly List<Slide> slides;

        internal SlideRange(IEnumerable<Slide> slides)
        {
            this.slides = slides.ToList();
        }

        public int Count
        {
            get { return slides.Count; }
        }

        // The first slide's shapes. A notes page is a range of one notes slide.
        public Shapes Shapes
        {
            get { return slides[0].Shapes; }
        }

        public void Select()
        {
            slides[0].Presentation.Window.Selection.SelectSlides(slides);
        }

        public IEnumerator GetEnumerator()
        {
            return slides.ToList().GetEnumerator();
        }
    }

    public class Slide
    {
        private Slide notes;

        internal Slide(Presentation presentation)
        {
            Presentation = presentation;
            Shapes = new Shapes(this);
            TimeLine = new TimeLine();
        }

        internal Presentation Presentation { get; private set; }
        public Shapes Shapes { get; private set; }
        public TimeLine TimeLine { get; private set; }

        // The slide size is the presentation's.
        public Master Master
        {
            get { return Presentation.Master; }
        }

        // The notes slide: no shapes while the slide has no notes.
        public SlideRange NotesPage
        {
            get
            {
                if (notes == null)
                    notes = new Slide(Presentation);
                return new SlideRange(new[] { notes });
            }
        }

        public MsoTriState HasNotesPage
        {
            get { return NotesPage.Shapes.Count > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
        }
    }

    public class Master
    {
        public float Width { get; set; }
        public float Height { get; set; }
    }

    public class TimeLine
    {
        public Sequence MainSequence { get; } = new Sequence();
    }

    public class Sequence : IEnumerable
    {
        private readonly List<Effect> effects = new List<Effect>();

        public int Count
        {
            get { return effects.Count; }
        }

        public Effect AddEffect(Shape shape)
        {
            Effect effect = new Effect(effects, shape);
            effects.Add(effect);
            return effect;
        }

        public IEnumerator GetEnumerator()
        {
            return effects.ToList().GetEnumerator();
        }
    }

    public class Effect
    {
        private readonly List<Effect> sequence;

        internal Effect(List<Effect> sequence, Shape shape)
        {
            this.sequence = sequence;
            Shape = shape;
        }

        public Shape Shape { get; private set; }

        // msoTrue makes the effect an exit animation.
        public MsoTriState Exit { get; set; }

        public void Delete()
        {
            sequence.Remove(this);
        }
    }
}
