// The controls of MasterForms/frmGradeMaster.aspx, declared for its code-behind.

public partial class MasterForms_frmGradeMaster
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Panel pnlNewGrade;
    protected global::System.Web.UI.UpdatePanel upNewGrade;
    protected global::System.Web.UI.WebControls.DropDownList ddladdSpec;
    protected global::System.Web.UI.WebControls.DropDownList ddladdtestCategory;
    protected global::System.Web.UI.WebControls.DropDownList ddladdtesttype;
    protected global::System.Web.UI.WebControls.TextBox txtGradeCode;
    protected global::System.Web.UI.WebControls.TextBox txtGradeDesc;
    protected global::System.Web.UI.WebControls.Button btnSaveGrade;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton btnCancel;
    protected global::System.Web.UI.UpdatePanel upGradeMaster;
    protected global::System.Web.UI.WebControls.DropDownList ddlSpecification;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::System.Web.UI.WebControls.Button btnDeleteGrade;
    protected global::System.Web.UI.WebControls.Label lblMsg;
    protected global::System.Web.UI.WebControls.GridView gdvGrades;
    protected global::System.Web.UI.WebControls.Panel pnlUGrade;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton btnUpdateCancel;
    protected global::System.Web.UI.UpdatePanel upUpdateGrade;
    protected global::System.Web.UI.WebControls.Panel pnlUpdateGrade;
    protected global::System.Web.UI.WebControls.PlaceHolder phUpdateGrade;
    protected global::System.Web.UI.WebControls.DropDownList ddleditspec;
    protected global::System.Web.UI.WebControls.DropDownList ddledittestcategory;
    protected global::System.Web.UI.WebControls.DropDownList ddledittesttype;
    protected global::System.Web.UI.WebControls.TextBox txtUpdateGradeCode;
    protected global::System.Web.UI.WebControls.TextBox txtUpdateGradeDesc;
    protected global::System.Web.UI.WebControls.Button btnUpdateGrade;
    protected global::System.Web.UI.UpdatePanel upGradeInfo;
    protected global::System.Web.UI.UpdatePanel updatepnlGradeInfo;
    protected global::System.Web.UI.WebControls.TextBox txteditGrade;
    protected global::System.Web.UI.WebControls.TextBox txteditGradeDescription;
    protected global::System.Web.UI.WebControls.GridView gridGradeCategory;
    protected global::System.Web.UI.WebControls.GridView gridGradeTesstType;
    protected global::System.Web.UI.WebControls.GridView gridSelectedTestTypes;
    protected global::System.Web.UI.WebControls.Button btn_updateGrade;
    protected global::System.Web.UI.WebControls.Button btn_AddGradePara;
    protected global::AjaxControlToolkit.ModalPopupExtender mdlPopupUpdateGrade;
}
