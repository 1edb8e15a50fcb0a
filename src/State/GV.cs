using System;

namespace PowerPointAddIn1.State
{
    public static class GV
    {
        /// <summary>
        /// Host name only; the scheme and path are added where the URL is built.
        /// </summary>
        public static String BelrolinUrl { get; set; }
    }

}
