// Stand-in for the AJAX Control Toolkit's ModalPopupExtender, which no registry here serves.
// It holds only what the Grade Master page uses: Show() makes the panel named by PopupControlID
// show on the page, through a startup script that runs after a full or a partial postback.
using System;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class ModalPopupExtender : Control
    {
        bool shown;

        public string PopupControlID { get; set; }

        public void Show()
        {
            shown = true;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (!shown)
                return;
            Control popup = NamingContainer.FindControl(PopupControlID);
            ScriptManager.RegisterStartupScript(Page, typeof(ModalPopupExtender), ClientID,
                "document.getElementById('" + popup.ClientID + "').style.display='block';", true);
        }
    }
}
