/*
 * Describes one media item read from JSON and decides whether it is inserted as an image or a
 * video. A WebClient subclass lengthens the request timeout used when the item's file is
 * downloaded.
 */
using System;
using System.Net;

namespace PowerPointAddIn1.ObjectModel
{
    public class BelrolinObj
    {
        public string url { get; set; }
        public string type { get; set; }
        public string description { get; set; }
        public string alt { get; set; }


        public BelrolinObj()
        {
        }


        /// <summary>
        /// An item counts as an image when its type is "image", or when its URL ends in .tif, .tiff
        /// or .svg in any letter case, whatever its type says.
        /// </summary>
        internal bool IsImage()
        {
            if (type == "image") return true;
            if (url.ToLower().EndsWith(".tif")
               || url.ToLower().EndsWith(".tiff")
               || url.ToLower().EndsWith(".svg")
               ) return true;
            return false;
        }

        internal bool IsVideo()
        {
            if (type == "video") return true;
            return false;
        }
    }



    public class PatientWebClient : WebClient {
        protected override WebRequest GetWebRequest(Uri uri) {
            WebRequest request = base.GetWebRequest(uri);
            // Each download request waits up to 120 seconds (120 × 1000 ms).
            request.Timeout = 120 * 1000;
            return request;
        }
    }
}
