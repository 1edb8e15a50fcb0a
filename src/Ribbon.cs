/*
 * Adds one large button to PowerPoint's Insert tab, and when that button is pressed, opens the
 * picker form Form1 without waiting for it to close.
 */
using Microsoft.Office.Core;
using PowerPointAddIn1.UI;

namespace PowerPointAddIn1
{
    public class Ribbon : IRibbonExtensibility
    {
        public string GetCustomUI(string ribbonID)
        {
            return @"<customUI xmlns=""http://schemas.microsoft.com/office/2009/07/customui"">
  <ribbon><tabs><tab idMso=""TabInsert"">
    <group id=""Belrolin"" label=""Belrolin"">
      <button id=""BelrolinInsert"" label=""Insert from Belrolin"" size=""large"" onAction=""OnInsert"" />
    </group>
  </tab></tabs></ribbon>
</customUI>";
        }

        /// <summary>
        /// Named by the button's onAction attribute. The control argument is never read, so passing
        /// null works.
        /// </summary>
        public void OnInsert(IRibbonControl control)
        {
            new Form1().Show();
        }
    }
}
