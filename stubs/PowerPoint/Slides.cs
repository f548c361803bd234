// A stand-in for PowerPoint: a presentation's slides, their notes and animations, kept in memory.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    // A collection that enumerates a snapshot of its items, so they can be deleted inside a foreach.
    public class Collection<T> : IEnumerable
    {
        internal Collection(IEnumerable<T> items)
        {
            Items = items.ToList();
        }

        internal List<T> Items { get; private set; }

        public int Count
        {
            get { return Items.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return Items.ToList().GetEnumerator();
        }
    }

    public class Slides : Collection<Slide>
    {
        private readonly Presentation presentation;

        internal Slides(Presentation presentation)
            : base(new Slide[0])
        {
            this.presentation = presentation;
        }

        // A window that shows no slide yet shows the first one added.
        public Slide Add(int index)
        {
            Slide slide = new Slide(presentation);
            Items.Insert(index - 1, slide);
            if (presentation.Window != null && presentation.Window.View.Slide == null)
                presentation.Window.View.Slide = slide;
            return slide;
        }

        public SlideRange Range(params int[] indexes)
        {
            return new SlideRange(indexes.Select(index => Items[index - 1]));
        }
    }

    public class SlideRange : Collection<Slide>
    {
        internal SlideRange(IEnumerable<Slide> slides)
            : base(slides)
        {
        }

        // The first slide's shapes. A notes page is a range of one notes slide.
        public Shapes Shapes
        {
            get { return Items[0].Shapes; }
        }

        public void Select()
        {
            Items[0].Presentation.Window.Selection.SelectSlides(Items);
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
        public float Width { get; internal set; }
        public float Height { get; internal set; }
    }

    public class TimeLine
    {
        public Sequence MainSequence { get; } = new Sequence();
    }

    public class Sequence : Collection<Effect>
    {
        internal Sequence()
            : base(new Effect[0])
        {
        }

        public Effect AddEffect()
        {
            Effect effect = new Effect(this);
            Items.Add(effect);
            return effect;
        }
    }

    public class Effect
    {
        private readonly Sequence sequence;

        internal Effect(Sequence sequence)
        {
            this.sequence = sequence;
        }

        // msoTrue makes the effect an exit animation.
        public MsoTriState Exit { get; set; }

        public void Delete()
        {
            sequence.Items.Remove(this);
        }
    }
}
