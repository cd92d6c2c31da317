/*
 * Lists the shape kinds; None counts as no shape for ShapeToBoolConverter.
 */
namespace Beldevex.Designer.MediaExplorer
{
    public enum ShapeType
    {
        None,
        Rectangle,
        RoundedRectangle,
        Ellipse,
        Hexagone,
        Star
    }

}
