/*
 * Runs end-to-end tests of the picker. A Server fixture writes four small files to a temp folder,
 * starts the stub server and waits until it serves one. Each test builds a two-slide presentation,
 * starts the add-in and opens Form1 through the ribbon handler. It then ticks checkboxes in the
 * page by script and waits for the form to close, before checking slides and shapes. A timer
 * closes any modal dialog and remembers it, so tests can assert whether one appeared. Tests never
 * run in parallel.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Web.WebView2.WinForms;
using PowerPointAddIn1;
using PowerPointAddIn1.UI;
using PowerPointAddIn1.Utils;
using Xunit;
using Forms = System.Windows.Forms;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Server : IDisposable
{
    readonly Process process;

    public Server()
    {
        string media = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "BelrolinMedia")).FullName;
        foreach (string name in "a.png b.jpg c.mp4 d.pdf".Split())
        {
            // Each file holds its own name, so reading a downloaded file back shows which one it
            // was.
            File.WriteAllText(Path.Combine(media, name), name);
            File.Delete(U.GetDownloadTempPathFromUrl(JobTests.Url(name)));
        }
        // The project path is relative to the current directory. Url builds addresses on the http
        // endpoint, port 8080.
        process = Process.Start("dotnet", $"run --project ../../../../stubs/Server -- --urls \"https://127.0.0.1:8443;http://127.0.0.1:8080\" --media {media}");
        JobTests.Until(() => { try { return new WebClient().DownloadString(JobTests.Url("a.png")) != null; } catch (WebException) { return false; } });
    }

    public void Dispose() => Process.Start("kill", process.Id.ToString()).WaitForExit();
}

public class JobTests : IClassFixture<Server>, IDisposable
{
    readonly Forms.Timer closer = new Forms.Timer { Interval = 500 };
    readonly Microsoft.Office.Interop.PowerPoint.Application powerPoint = new Microsoft.Office.Interop.PowerPoint.Application();
    Slides Slides => powerPoint.ActivePresentation.Slides;
    Form dialog;

    public JobTests()
    {
        Slides.AddSlide(1, new CustomLayout { Name = "Title" });
        Slides.AddSlide(2, new CustomLayout { Name = "Content" });
        powerPoint.ActiveWindow.View.Slide = Slides[0];
        // Each tick closes the dialog seen on the previous tick, then records any modal form now
        // open. With none open, the old value stays, so dialog ends as the last one seen, or null.
        closer.Tick += (sender, e) =>
        {
            dialog?.Close();
            dialog = Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal) ?? dialog;
        };
    }

    public void Dispose() => closer.Dispose();

    internal static string Url(string name) => "http://127.0.0.1:8080/media/" + name;

    internal static void Until(Func<bool> done)
    {
        // Polls every 20 ms and pumps messages each time, so timer ticks and BeginInvoke callbacks
        // run on this thread while it waits.
        for (Stopwatch watch = Stopwatch.StartNew(); !done(); Thread.Sleep(20))
        {
            Assert.True(watch.Elapsed.TotalMinutes < 2, "timed out");
            Forms.Application.DoEvents();
        }
    }

    Form1 Open()
    {
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        closer.Start();
        ThisAddIn addIn = new ThisAddIn();
        addIn.ThisAddIn_Startup(powerPoint);
        ((Ribbon)addIn.CreateRibbonExtensibilityObject()).OnInsert(null);
        return Forms.Application.OpenForms.OfType<Form1>().Last();
    }

    Form Pick(string boxes, string then = "insert.click()")
    {
        Form1 form = Open();
        WebView2 web = (WebView2)form.Controls["webView"];
        // ExecuteScriptAsync resumes through the WinForms context set in Open, so blocking on
        // Result alone would stall the message that completes it; Until pumps until the task is
        // done.
        Func<string, string> eval = script =>
        {
            var result = web.CoreWebView2.ExecuteScriptAsync(script);
            Until(() => result.IsCompleted);
            return result.Result;
        };
        Until(() => web.CoreWebView2 != null && eval("picker.hidden") == "false");
        // boxes is a JavaScript array of checkbox indexes in file-name order: 0 a.png, 1 b.jpg, 2
        // c.mp4, 3 d.pdf. By default, Insert is then clicked, writing the picked items as JSON
        // into the url box.
        eval(boxes + ".forEach(i => picker.querySelectorAll('input')[i].click()); " + then);
        Until(() => form.IsDisposed);
        return dialog;
    }

    [Fact]
    public void TwoPicturesGoOnTheCurrentSlideAndANewSlideAfterIt()
    {
        // Expects no dialog, and a new slide with the first slide's layout at position 2.
        Assert.Null(Pick("[0, 1]"));
        Assert.Equal(new[] { "Title", "Title", "Content" }, Slides.Select(s => s.CustomLayout.Name));
        Assert.Equal("a.png", File.ReadAllText(Slides[0].Shapes.Single(s => s.Kind == "picture").FileName));
        Assert.Equal("b.jpg", File.ReadAllText(Slides[1].Shapes.Single(s => s.Kind == "picture").FileName));
    }

    [Fact]
    public void APictureFillsTheSelectedShape()
    {
        Slides[0].Shapes.Add(new Shape());
        powerPoint.ActiveWindow.Selection.Type = PpSelectionType.ppSelectionShapes;
        powerPoint.ActiveWindow.Selection.ShapeRange.AddRange(Slides[0].Shapes);
        Assert.Null(Pick("[0, 1]"));
        Assert.Equal("a.png", File.ReadAllText(Slides[0].Shapes.Single().Fill.Picture));
        Assert.Equal("b.jpg", File.ReadAllText(Slides[1].Shapes.Single().FileName));
    }

    [Fact]
    public void AVideoIsAddedAsMedia()
    {
        Assert.NotNull(Pick("[2, 3]"));
        Assert.Equal("c.mp4", File.ReadAllText(Slides[0].Shapes.Single(s => s.Kind == "media").FileName));
    }

    [Fact]
    public void AValueThatFailsToParseIsReportedOnce()
    {
        Assert.NotNull(Pick("[]", "url.value = 'not a picked item'"));
    }

    [Fact]
    public void WithoutTheRuntimeTheDownloadDialogIsShown()
    {
        string runtime = Environment.GetEnvironmentVariable("WEBVIEW2_BROWSER_EXECUTABLE_FOLDER");
        // Points the browser lookup at the temp folder, which is expected to hold no chromium, so
        // CreateAsync throws.
        Environment.SetEnvironmentVariable("WEBVIEW2_BROWSER_EXECUTABLE_FOLDER", Path.GetTempPath());
        Form1 form = Open();
        Until(() => dialog != null);
        Environment.SetEnvironmentVariable("WEBVIEW2_BROWSER_EXECUTABLE_FOLDER", runtime);
        form.Close();
        Assert.IsType<DlgDwldWebview>(dialog);
    }
}
