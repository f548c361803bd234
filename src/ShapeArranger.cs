/*
 * Positions shapes along one axis with a fixed step. The direction is matched case-insensitively
 * against "horizontal" or "vertical", and any other value leaves the shapes unchanged.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;

namespace LorbeTec.Utils
{
    public class ShapeArranger
    {
        // 根据方向排布形状
        public static void ArrangeShape(Shape referenceShape, Shape arrangeShape, string direction, float distance)
        {

            float left = 0, top = 0;

            if (direction.ToLower() == "horizontal")
            {
                 top = referenceShape.Top;
                // Left starts at 0, so the shape's Left becomes distance itself, measured from the
                // slide edge and not from referenceShape. For example, a distance of 40 gives Left
                // 40.
                left += distance;
                arrangeShape.Left = left;
                
            }
            else if (direction.ToLower() == "vertical")
            {

                top += distance;
                arrangeShape.Top = top;
            }

        }

        // 按方向 布局shapes
        public static void ArrangeShapes(Shapes shapes, string direction, float distance)
        {

            float left = 0, top = 0;

            // Positions run from 0 in the collection's order, so shape k gets k * distance. With a
            // distance of 50, three shapes land at 0, 50 and 100, and their other coordinate is
            // untouched.
            foreach (Shape shape in shapes)
            {
                if (direction.ToLower() == "horizontal")
                {
                    shape.Left = left;
                    left += distance;
                }
                else if (direction.ToLower() == "vertical")
                {
                    shape.Top = top;
                    top += distance;
                }
            }

            
        }



        
    }
}
