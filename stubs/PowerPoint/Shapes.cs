// A stand-in for PowerPoint: a slide's shapes, kept in memory. No shape is rendered.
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
            // Ids count up across the whole process here. PowerPoint only keeps shape Ids unique
            // within a slide.
            Id = Interlocked.Increment(ref lastId);
            // Names are built from the enum name, such as msoTextBox followed by the Id, unlike
            // the names PowerPoint gives new shapes.
            Name = type + " " + Id;
            // Tables get a text frame here too, holding empty text. In PowerPoint, reading
            // TextFrame on a table fails, as its HasTextFrame of msoFalse signals.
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
                if (GroupItems == null)
                    left = value;
                else
                    Transform(value - Left, 0, 1, 1);
            }
        }

        public float Top
        {
            get { return GroupItems == null ? top : GroupItems.Top; }
            set
            {
                if (GroupItems == null)
                    top = value;
                else
                    Transform(0, value - Top, 1, 1);
            }
        }

        public float Width
        {
            get { return GroupItems == null ? width : GroupItems.Width; }
            set
            {
                if (GroupItems == null)
                    width = value;
                else
                    Transform(0, 0, value / Width, 1);
            }
        }

        public float Height
        {
            get { return GroupItems == null ? height : GroupItems.Height; }
            set
            {
                if (GroupItems == null)
                    height = value;
                else
                    Transform(0, 0, 1, value / Height);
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

        // The copy lands where the shape is, on top of the slide's shapes.
        public ShapeRange Duplicate()
        {
            Shape copy = Clone(slide);
            slide.Shapes.Items.Add(copy);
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
            items.InsertRange(index, GroupItems.Items);
            return GroupItems;
        }

        // PowerPoint groups two shapes or more, and refuses a single one.
        internal static Shape Group(ShapeRange items)
        {
            if (items.Count < 2)
                throw new System.Runtime.InteropServices.COMException("Group needs two shapes or more.");
            Shape first = items[1];
            List<Shape> onSlide = first.slide.Shapes.Items;
            int index = items.Items.Min(item => onSlide.IndexOf(item));
            onSlide.RemoveAll(items.Items.Contains);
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

        // Moves a group's members by the offsets and scales them from the group's left and top edges.
        private void Transform(float offsetX, float offsetY, float scaleX, float scaleY)
        {
            float edgeX = Left, edgeY = Top;
            foreach (Shape item in GroupItems)
            {
                item.Left = edgeX + offsetX + (item.Left - edgeX) * scaleX;
                item.Top = edgeY + offsetY + (item.Top - edgeY) * scaleY;
                item.Width *= scaleX;
                item.Height *= scaleY;
            }
        }

        private Shape Clone(Slide target)
        {
            Shape copy = (Shape)MemberwiseClone();
            copy.slide = target;
            copy.Id = Interlocked.Increment(ref lastId);
            if (TextFrame != null)
                copy.TextFrame = TextFrame.Clone(copy);
            if (GroupItems != null)
                copy.GroupItems = new ShapeRange(GroupItems.Items.Select(item => item.Clone(target)));
            return copy;
        }
    }

    // The slide's top-level shapes in z-order, the backmost first.
    public class Shapes : Collection<Shape>
    {
        private readonly Slide slide;

        internal Shapes(Slide slide)
            : base(new Shape[0])
        {
            this.slide = slide;
        }

        public Shape this[int index]
        {
            // Only a 1-based number is taken here; PowerPoint's Shapes also accepts a shape name.
            get { return Items[index - 1]; }
        }

        public ShapeRange Range(int index)
        {
            return new ShapeRange(new[] { this[index] });
        }

        public ShapeRange Range(string[] names)
        {
            // A name that is not on the slide throws InvalidOperationException from First here,
            // not the COMException PowerPoint raises.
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

        private Shape Add(Shape shape)
        {
            Items.Add(shape);
            return shape;
        }
    }

    public class ShapeRange : Collection<Shape>
    {
        internal ShapeRange(IEnumerable<Shape> shapes)
            : base(shapes)
        {
        }

        public Shape this[int index]
        {
            get { return Items[index - 1]; }
        }

        // The range's bounding box.
        public float Left
        {
            get { return Items.Min(shape => shape.Left); }
        }

        public float Top
        {
            get { return Items.Min(shape => shape.Top); }
        }

        public float Width
        {
            get { return Items.Max(shape => shape.Left + shape.Width) - Left; }
        }

        public float Height
        {
            get { return Items.Max(shape => shape.Top + shape.Height) - Top; }
        }

        // Only a range of one shape has a text frame.
        public TextFrame TextFrame
        {
            get
            {
                if (Items.Count != 1)
                    throw new System.InvalidOperationException("A range of " + Items.Count + " shapes has no text frame.");
                return Items[0].TextFrame;
            }
        }

        public Shape Group()
        {
            return Shape.Group(this);
        }

        public void Select(MsoTriState replace = MsoTriState.msoTrue)
        {
            for (int i = 0; i < Items.Count; i++)
                Items[i].Select(i == 0 ? replace : MsoTriState.msoFalse);
        }
    }
}
