// A stand-in for PowerPoint: a slide's shapes, kept in memory. No shape is rendered.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Shape
    {
        private static int lastId;

        // The clipboard, one per process as the system's is: Copy fills it, Shapes.Paste reads it.
        private static Shape copied;

        private Slide slide;
        private float left, top, width, height;

        internal Shape(Slide slide, MsoShapeType type, float left, float top, float width, float height)
        {
            this.slide = slide;
            Type = type;
            this.left = left;
            this.top = top;
            this.width = width;
            this.height = height;
            Id = Interlocked.Increment(ref lastId);
            Name = type + " " + Id;
            if (type != MsoShapeType.msoGroup)
                TextFrame = new TextFrame(this);
        }

        public int Id { get; private set; }
        public string Name { get; set; }
        public MsoShapeType Type { get; private set; }
        public TextFrame TextFrame { get; private set; }
        public MsoTriState LockAspectRatio { get; set; }

        // The members of a group; null for any other shape.
        public ShapeRange GroupItems { get; private set; }

        // The slide the shape is on.
        public object Parent
        {
            get { return slide; }
        }

        public MsoTriState HasTextFrame
        {
            get { return Type == MsoShapeType.msoTextBox ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
        }

        public MsoTriState HasTable
        {
            get { return Type == MsoShapeType.msoTable ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
        }

        public TextFrame2 TextFrame2
        {
            get { return TextFrame == null ? null : new TextFrame2(TextFrame); }
        }

        // A group's bounds are its members'. Moving a group moves its members; sizing it scales
        // them from its left or top edge.
        public float Left
        {
            get { return GroupItems == null ? left : GroupItems.Left; }
            set
            {
                float offset = value - Left;
                if (GroupItems == null)
                    left = value;
                else
                    foreach (Shape item in GroupItems)
                        item.Left += offset;
            }
        }

        public float Top
        {
            get { return GroupItems == null ? top : GroupItems.Top; }
            set
            {
                float offset = value - Top;
                if (GroupItems == null)
                    top = value;
                else
                    foreach (Shape item in GroupItems)
                        item.Top += offset;
            }
        }

        public float Width
        {
            get { return GroupItems == null ? width : GroupItems.Width; }
            set
            {
                float edge = Left, scale = value / Width;
                if (GroupItems == null)
                    width = value;
                else
                    foreach (Shape item in GroupItems)
                    {
                        item.Left = edge + (item.Left - edge) * scale;
                        item.Width *= scale;
                    }
            }
        }

        public float Height
        {
            get { return GroupItems == null ? height : GroupItems.Height; }
            set
            {
                float edge = Top, scale = value / Height;
                if (GroupItems == null)
                    height = value;
                else
                    foreach (Shape item in GroupItems)
                    {
                        item.Top = edge + (item.Top - edge) * scale;
                        item.Height *= scale;
                    }
            }
        }

        internal DocumentWindow Window
        {
            get { return slide.Presentation.Window; }
        }

        public void Copy()
        {
            copied = Clone(slide);
        }

        public void Delete()
        {
            slide.Shapes.Items.Remove(this);
        }

        // The copy lands where the shape is, above it.
        public ShapeRange Duplicate()
        {
            Shape copy = Clone(slide);
            slide.Shapes.Items.Insert(slide.Shapes.Items.IndexOf(this) + 1, copy);
            return new ShapeRange(new[] { copy });
        }

        public void Select(MsoTriState replace = MsoTriState.msoTrue)
        {
            Window.Selection.SelectShape(this, replace == MsoTriState.msoTrue);
        }

        // Puts the members back on the slide in the group's place.
        public ShapeRange Ungroup()
        {
            List<Shape> items = slide.Shapes.Items;
            int index = items.IndexOf(this);
            items.RemoveAt(index);
            items.InsertRange(index, GroupItems.Cast<Shape>());
            return GroupItems;
        }

        internal static Shape Group(ShapeRange items)
        {
            Shape first = items[1];
            List<Shape> onSlide = first.slide.Shapes.Items;
            int index = items.Cast<Shape>().Min(item => onSlide.IndexOf(item));
            onSlide.RemoveAll(item => items.Cast<Shape>().Contains(item));
            Shape group = new Shape(first.slide, MsoShapeType.msoGroup, 0, 0, 0, 0) { GroupItems = items };
            onSlide.Insert(index, group);
            return group;
        }

        // Pastes what Copy put on the clipboard onto the slide, as a new shape with a new Id.
        internal static Shape Paste(Slide slide)
        {
            Shape pasted = copied.Clone(slide);
            slide.Shapes.Items.Add(pasted);
            return pasted;
        }

        private Shape Clone(Slide target)
        {
            Shape copy = (Shape)MemberwiseClone();
            copy.slide = target;
            copy.Id = Interlocked.Increment(ref lastId);
            if (TextFrame != null)
                copy.TextFrame = TextFrame.Clone(copy);
            if (GroupItems != null)
                copy.GroupItems = new ShapeRange(GroupItems.Cast<Shape>().Select(item => item.Clone(target)));
            return copy;
        }
    }

    public class Shapes : IEnumerable
    {
        private readonly Slide slide;

        internal Shapes(Slide slide)
        {
            this.slide = slide;
        }

        // Top-level shapes in z-order, the backmost first.
        internal List<Shape> Items { get; } = new List<Shape>();

        public int Count
        {
            get { return Items.Count; }
        }

        public Shape this[int index]
        {
            get { return Items[index - 1]; }
        }

        public ShapeRange Range(int index)
        {
            return new ShapeRange(new[] { this[index] });
        }

        public ShapeRange Range(string[] names)
        {
            return new ShapeRange(names.Select(name => Items.First(shape => shape.Name == name)));
        }

        public ShapeRange Range()
        {
            return new ShapeRange(Items);
        }

        public ShapeRange Paste()
        {
            return new ShapeRange(new[] { Shape.Paste(slide) });
        }

        public Shape AddTextbox(float left, float top, float width, float height)
        {
            return Add(new Shape(slide, MsoShapeType.msoTextBox, left, top, width, height));
        }

        public Shape AddTable(float left, float top, float width, float height)
        {
            return Add(new Shape(slide, MsoShapeType.msoTable, left, top, width, height));
        }

        // Enumerates a snapshot, so shapes can be deleted inside a foreach.
        public IEnumerator GetEnumerator()
        {
            return Items.ToList().GetEnumerator();
        }

        private Shape Add(Shape shape)
        {
            Items.Add(shape);
            return shape;
        }
    }

    public class ShapeRange : IEnumerable
    {
        private readonly List<Shape> shapes;

        internal ShapeRange(IEnumerable<Shape> shapes)
        {
            this.shapes = shapes.ToList();
        }

        public int Count
        {
            get { return shapes.Count; }
        }

        public Shape this[int index]
        {
            get { return shapes[index - 1]; }
        }

        // The range's bounding box.
        public float Left
        {
            get { return shapes.Min(shape => shape.Left); }
        }

        public float Top
        {
            get { return shapes.Min(shape => shape.Top); }
        }

        public float Width
        {
            get { return shapes.Max(shape => shape.Left + shape.Width) - Left; }
        }

        public float Height
        {
            get { return shapes.Max(shape => shape.Top + shape.Height) - Top; }
        }

        // Only a range of one shape has a text frame.
        public TextFrame TextFrame
        {
            get
            {
                if (shapes.Count != 1)
                    throw new System.InvalidOperationException("A range of " + shapes.Count + " shapes has no text frame.");
                return shapes[0].TextFrame;
            }
        }

        public Shape Group()
        {
            return Shape.Group(this);
        }

        public void Select(MsoTriState replace = MsoTriState.msoTrue)
        {
            for (int i = 0; i < shapes.Count; i++)
                shapes[i].Select(i == 0 ? replace : MsoTriState.msoFalse);
        }

        public IEnumerator GetEnumerator()
        {
            return shapes.ToList().GetEnumerator();
        }
    }
}
