/*
 * Draws a fixed-size rectangle, painted with the given brush, in the adorner layer of an element.
 * It shifts the rectangle by a translation that SetOffsets updates and that GetDesiredTransform
 * applies on each layer update.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Shows a picture of the dragged item over the adorned element, moved by SetOffsets.
    /// </summary>
    public class DragAdorner : Adorner
    {
        private readonly Rectangle child;
        private double offsetLeft;
        private double offsetTop;

        public DragAdorner(UIElement adornedElement, Size size, Brush brush)
            : base(adornedElement)
        {
            // Neither the rectangle nor the adorner takes hit tests, so mouse and drop events
            // reach the elements beneath it.
            child = new Rectangle { Width = size.Width, Height = size.Height, Fill = brush, IsHitTestVisible = false };
            AddVisualChild(child);
            IsHitTestVisible = false;
        }

        public void SetOffsets(double left, double top)
        {
            offsetLeft = left;
            offsetTop = top;
            // Parent is an AdornerLayer only after the adorner has been added to one; before that,
            // the offsets are stored and take effect at the next layout.
            AdornerLayer layer = Parent as AdornerLayer;
            if (layer != null)
            {
                layer.Update(AdornedElement);
            }
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            GeneralTransformGroup result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            // The offset is applied after the transform that the layer supplies.
            result.Children.Add(new TranslateTransform(offsetLeft, offsetTop));
            return result;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            child.Measure(constraint);
            return child.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            child.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            // The rectangle is returned for any index, which matches the count of 1 below.
            return child;
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }
    }
}
