// Stand-in for PowerPoint's object model and Office's ribbon interfaces: PowerPoint is the host program and
// is not rebuilt. Only what the add-in calls; it keeps the slides, their shapes and fills, so a run can print them.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public enum MsoTriState { msoFalse = 0, msoTrue = -1 }

    public interface IRibbonExtensibility { string GetCustomUI(string RibbonID); }

    public interface IRibbonControl { string Id { get; } }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    using Microsoft.Office.Core;

    public enum PpSelectionType { ppSelectionShapes = 2 }

    public class Application
    {
        public DocumentWindow ActiveWindow { get; } = new DocumentWindow();
        public Presentation ActivePresentation { get; } = new Presentation();
    }

    public class DocumentWindow
    {
        public View View { get; } = new View();
        public Selection Selection { get; } = new Selection();
    }

    public class View { public object Slide { get; set; } }

    public class Selection
    {
        public PpSelectionType Type { get; set; }
        public ShapeRange ShapeRange { get; } = new ShapeRange();
    }

    public class Presentation { public Slides Slides { get; } = new Slides(); }

    /// <summary>
    /// Indexes from 0 as a List, unlike PowerPoint's Slides, which index from 1; AddSlide's Index
    /// still counts from 1.
    /// </summary>
    public class Slides : List<Slide>
    {
        public Slide AddSlide(int Index, CustomLayout pCustomLayout)
        {
            Slide slide = new Slide { CustomLayout = pCustomLayout, slides = this };
            Insert(Index - 1, slide);
            return slide;
        }
    }

    public class Slide
    {
        internal Slides slides;
        public int SlideIndex => slides.IndexOf(this) + 1;
        public CustomLayout CustomLayout { get; set; }
        public Shapes Shapes { get; } = new Shapes();
    }

    public class CustomLayout { public string Name { get; set; } }

    public class Shapes : List<Shape>
    {
        /// <summary>
        /// Ignores the link, save and position arguments and keeps only the file name, unlike
        /// PowerPoint, which places the picture.
        /// </summary>
        public Shape AddPicture2(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top)
            => Add("picture", FileName);

        public Shape AddMediaObject2(string FileName) => Add("media", FileName);

        Shape Add(string kind, string fileName)
        {
            Add(new Shape { Kind = kind, FileName = fileName });
            return this[Count - 1];
        }
    }

    public class Shape
    {
        public Shape() { Fill = new FillFormat { shapes = new[] { this } }; }
        public string Kind { get; set; }
        public string FileName { get; set; }
        public FillFormat Fill { get; }
    }

    public class ShapeRange : List<Shape> { public FillFormat Fill => new FillFormat { shapes = this }; }

    public class FillFormat
    {
        internal IEnumerable<Shape> shapes;
        public string Picture { get; private set; }

        public void UserPicture(string PictureFile)
        {
            foreach (Shape shape in shapes) shape.Fill.Picture = PictureFile;
        }
    }
}
