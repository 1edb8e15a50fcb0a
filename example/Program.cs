// Does PowerPoint's part: loads the add-in, presses its ribbon button, and prints the slides when its form closes.
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using PowerPointAddIn1;

/// <summary>
/// Carries the pressed button's id to its onAction callback.
/// </summary>
class RibbonControl : IRibbonControl { public string Id { get; set; } }

static class Program
{
    static void Main(string[] args)
    {
        var powerPoint = new Microsoft.Office.Interop.PowerPoint.Application();
        Slides slides = powerPoint.ActivePresentation.Slides;
        // AddSlide positions count from 1, so the title slide comes first and the content slide
        // second.
        slides.AddSlide(1, new CustomLayout { Name = "Title Slide" });
        slides.AddSlide(2, new CustomLayout { Name = "Title and Content" });
        powerPoint.ActiveWindow.View.Slide = slides[0];
        // With a select argument, the first slide's shape is put in the window's shape selection
        // before the add-in runs.
        if (args.Contains("select"))
        {
            slides[0].Shapes.Add(new Shape { Kind = "selected shape" });
            powerPoint.ActiveWindow.Selection.Type = PpSelectionType.ppSelectionShapes;
            powerPoint.ActiveWindow.Selection.ShapeRange.AddRange(slides[0].Shapes);
        }

        var addIn = new ThisAddIn();
        addIn.ThisAddIn_Startup(powerPoint);
        IRibbonExtensibility ribbon = addIn.CreateRibbonExtensibilityObject();
        // Matches on the local name because the ribbon XML's elements are in the customUI
        // namespace.
        XElement button = XDocument.Parse(ribbon.GetCustomUI("Microsoft.PowerPoint.Presentation")).Descendants().First(e => e.Name.LocalName == "button");
        // Calls the method named by onAction by reflection, as Office would when the button is
        // pressed.
        ribbon.GetType().GetMethod((string)button.Attribute("onAction")).Invoke(ribbon, new[] { new RibbonControl { Id = (string)button.Attribute("id") } });
        // The callback shows a form and returns at once; a loop with that form as main form
        // returns only after it closes.
        System.Windows.Forms.Application.Run(new ApplicationContext(System.Windows.Forms.Application.OpenForms[0]));

        foreach (Slide slide in slides)
        {
            Console.WriteLine($"Slide {slide.SlideIndex}, layout {slide.CustomLayout.Name}");
            // Shapes without a file name print their fill picture instead.
            foreach (Shape shape in slide.Shapes)
                Console.WriteLine($"  {shape.Kind}: {shape.FileName ?? "filled with " + shape.Fill.Picture}");
        }
    }
}
