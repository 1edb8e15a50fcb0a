/*
 * Hosts a hidden web page in a WebView2 control, reads JSON describing media items from a field on
 * that page, and inserts the items into the active PowerPoint presentation. Once the form is
 * shown, it sets up the WebView2 environment, navigates to the plugin page on the configured host
 * and hides itself. Each completed navigation clicks the page's 'openurl' element. A 400 ms timer
 * reads the 'url' field and parses it. It then stops polling, downloads and inserts each item, and
 * closes the form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Threading;
using PowerPointAddIn1.ObjectModel;
using PowerPointAddIn1.State;
using Microsoft.Office.Interop.PowerPoint;
using PowerPointAddIn1.Utils;
using Microsoft.Web.WebView2.Core;

namespace PowerPointAddIn1.UI
{
    public partial class Form1 : Form
    {

        public Form1()
        {
            InitializeComponent();
            try
            {
                InitWebView();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Form load: WebView error: " + ex.Message + " : " + ex.StackTrace);
            }
        }

        void InitWebView()
        {
            string url = "https://" + GV.BelrolinUrl + "/plugin/app/";
            webView.Source = new Uri(url);
        }

        async void Form1_Shown(Object sender, EventArgs e)
        {
            // pos records the last step reached, so the error message shows where startup failed.
            // It is 0 before the environment is created, 1 before the core is initialised, and 2
            // after that.
            int pos = 0;
            try
            {
                string url = "https://" + GV.BelrolinUrl + "/plugin/app/";

                // Delay WebView startup so that it doesn't steal focus
                Thread.Sleep(100);
                var env = await CoreWebView2Environment.CreateAsync(userDataFolder: "C:\\temp");
                pos = 1;
                await webView.EnsureCoreWebView2Async(env);
                pos = 2;

                // Sleep here as javascript doesn't run
                Thread.Sleep(100);
                webView.CoreWebView2.Navigate(url);
                // The form stays hidden while the timer keeps polling the page.
                Hide();
            } catch (Exception ex)
            {
                // A failure whose message starts with "Couldn't find" opens DlgDwldWebview instead
                // of the generic error box.
                if (ex.Message.StartsWith("Couldn't find"))
                {
                    DlgDwldWebview dlg = new DlgDwldWebview();
                    dlg.ShowDialog();
                } else
                {
                    MessageBox.Show(pos + ": Form show: WebView error: " + ex.Message + " : " + ex.StackTrace);
                }
            }
        }


        private async void timer1_Tick(object sender, EventArgs e)
        {
            string s = "";
            try
            {
                // Until the core is ready, CoreWebView2 is null and this call throws, so any
                // failure just skips the tick.
                s = await webView.CoreWebView2.ExecuteScriptAsync("document.getElementById('url').value;");
            } catch
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(s)) return;
            // The script result is JSON-encoded, so an empty field comes back as two quote
            // characters; anything shorter than 10 characters is treated as no data yet.
            if (s.Length < 10) return;


            List<BelrolinObj> list = new List<BelrolinObj>();
            try
            {
                if (s.Length >3) s = s.Substring(1, s.Length - 2);
                s = s.Replace("\\\\\\\"", "\\u0022");
                s = s.Replace("\\\"", "\"");
                var filename = Path.Combine(Path.GetTempPath(), "BelrolinPpt.log");
                // Every payload read is appended to BelrolinPpt.log in the temp folder.
                File.AppendAllText(filename, s + Environment.NewLine);
                // A payload starting with '[' is read as a list; anything else is read as a single
                // item.
                if (s.Trim().StartsWith("["))
                    list = JsonConvert.DeserializeObject<List<BelrolinObj>>(s);
                else
                { 
                    BelrolinObj item = JsonConvert.DeserializeObject<BelrolinObj>(s);
                    list.Add(item);
                }
            } catch (Exception ex)
            {
                // Polling stops before the message box appears, since timer ticks still fire while
                // a modal box is open and would raise more boxes.
                timer1.Enabled = false;
                MessageBox.Show("Json error: " + s + " : " + ex.Message);
                Close();
                return;
            }
            if (list.Count == 0) return;
            // Polling stops once a non-empty list is read, before it is inserted; the form then closes.
            timer1.Enabled = false;

            // i passes each item's position: item 0 goes on the shown slide, and later items go on
            // new slides.
            int i = 0;
            foreach (BelrolinObj item in list)
            {
                InsertBelrolinObj(item, s, i);
                i++;
            }

            Close();

        }

        private void InsertBelrolinObj(BelrolinObj item, string s, int num)
        {
            // An item that is neither an image nor a video is reported and skipped. An insertion
            // error is shown and the loop continues with the next item.
            if (!item.IsImage() && !item.IsVideo())
            {
                MessageBox.Show("File type is neither image nor video: " + item.type + " : " + s);
            }
            else
            {
                try
                {
                    AddImage(item, num);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error while inserting image: " + item.url + " : " + ex.Message);
                }
            }
        }


        private void AddImage(BelrolinObj item, int num)
        {
            string url = item.url;

            // Sets TLS 1.2 for every later request in the process, not just this download.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            string imageFile = U.GetDownloadTempPathFromUrl(url);

            // A file already at the temp path is reused without downloading it again.
            if (!File.Exists(imageFile))
            {
                using (WebClient wc = new PatientWebClient())
                {
                    wc.DownloadFile(
                        new System.Uri(url),
                        imageFile);
                }
            }

            dynamic currentslide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide;
            // For example, with num 2 and the shown slide at index 3, a new slide with the same
            // custom layout is added at index 5.
            if (num > 0)
            {
                CustomLayout slidelayout = currentslide.CustomLayout;
                Slides slides = Globals.ThisAddIn.Application.ActivePresentation.Slides; 
                currentslide = slides.AddSlide(((int) currentslide.SlideIndex) + num, slidelayout);
            }

            if (item.IsVideo())
            {
                currentslide.Shapes.AddMediaObject2(imageFile);
            }
            else
            {
                // With shapes selected, the first item's image fills them instead of being added as
                // a new picture; videos ignore the selection.
                List<Shape> shapes = GetSelectedShapes(Globals.ThisAddIn.Application.ActiveWindow.Selection);
                if (num == 0 && shapes.Count > 0)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.Selection.ShapeRange.Fill.UserPicture(imageFile);
                }
                else
                {
                    // Inserts the picture linked to and saved with the document, at the slide's
                    // top-left corner.
                    currentslide.Shapes.AddPicture2(imageFile,
                                     Microsoft.Office.Core.MsoTriState.msoTrue,
                                     Microsoft.Office.Core.MsoTriState.msoTrue,
                                     0,
                                     0);
                }
            }
        }

        protected List<Shape> GetSelectedShapes(Selection selection)
        {
            List<Shape> shapes = new List<Shape>();
            // Only a shape selection holding at least one shape counts; any other selection yields
            // an empty list.
            bool hasShapes = (selection.Type == PpSelectionType.ppSelectionShapes &&
                selection.ShapeRange.Count > 0);
            if (!hasShapes) return shapes;
            foreach (Shape shape in selection.ShapeRange)
            {
                shapes.Add(shape);
            }
            return shapes;
        }

        private void WebView_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            webView.CoreWebView2.ExecuteScriptAsync("document.getElementById('openurl').click();");
        }

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The timer handles the results - not this
            webView.CoreWebView2.ExecuteScriptAsync("document.getElementById('openurl').click();");
        }
    }
}
