/*
 * Runs a grade maintenance page. It lists grades from sp_tbGradeMaster in gdvGrades, where they
 * can be sorted, paged and filtered by specification. Grades are added and updated through popups,
 * and the checked rows are deleted in one pass. A separate picker collects test types, by
 * category, into a DataTable kept in Session["GradeTestType"], and fnEditGrade saves one grade row
 * per entry. Every database call goes through the shared dbobj.dbManager in the same order: Open,
 * CreateParameters, AddParameters by index, an Execute call, then Dispose in a finally block. View
 * state carries the sort direction, sort column, GradeID and SpecID between postbacks, and
 * Session["UserId"] is needed both to stay on the page and for each audit record.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class MasterForms_frmGradeMaster : System.Web.UI.Page
{
    /// <summary>
    /// Working copy of the selected test-type list. A new empty table is made for each request, and
    /// handlers swap it for the table held in Session["GradeTestType"] when that exists. Its four
    /// columns, TestTypeID, TestCatID, TestCatNm and TestTypeNm, are added without a data type, so
    /// they hold strings.
    /// </summary>
    System.Data.DataTable dttest = new System.Data.DataTable();
    /// <summary>
    /// One data access object serves every method below. Each use opens its manager, declares a
    /// parameter count, fills indices from 0 up to that count minus one, executes, and disposes in
    /// finally.
    /// </summary>
    AccessDB dbobj = new AccessDB();
    string stroperation = "";
    /// <summary>
    /// Runs on every request. Visitors without login state are sent to the login page before any
    /// binding, and Response.Redirect ends the response, so nothing further runs for them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session.Count == 0)
        {
            Response.Redirect("~/frmLogin.aspx");
        }
        // Both keys must be present, because UserId is also converted for every audit record
        // written by save, update, delete and edit.
        if (Session["UserId"] == null || Session["UserRole"] == null)
        {
            Response.Redirect("~/frmLogin.aspx");
        }
        // The setup below runs only on the first request. On postbacks the dropdowns, grids and
        // view state entries keep their values through view state.
        if (!Page.IsPostBack)
        {
            dttest.Rows.Clear();
            // Dropping the session list means each fresh visit starts with no test types picked,
            // even if an earlier visit in the same session left some.
            Session["GradeTestType"] = null;
            // This entry must exist before anything reads sortOrder or paging reads
            // ViewState["sortOrder"], because both call ToString on it and a missing entry would
            // throw.
            ViewState["sortOrder"] = "";
            // An empty sort expression means BindGradeData applies no DataView sort, so the first
            // view is in the order the procedure returns.
            BindGradeData("", "");
            // GradeID stays empty until a row's View command stores one. fnUpdateGrade converts it
            // with Convert.ToInt32, and an empty string makes that conversion throw.
            ViewState["GradeID"] = "";
            // Each fill method ends with a "Select" entry at index 0, and later code treats that
            // entry as no choice.
            FillAddTestCategory();
            FillEditTestCategory();
            FillAddTestType();
            FillEditTestType();
            FillSpecification();
            FillAddSpecification();
            FillEditSpecification();
            // These two grids drive the test-type picker: their RowDataBound handlers wire a
            // postback checkbox into every data row.
            BindTestCategoryForNewGrade();
            BindTestTypeForNewGrade();
        }
    }

    #region Create Grid Journey
    /// <summary>
    /// Binds all test categories to gridGradeCategory through sp_tbTestCategory with flag 2,
    /// passing fixed values for the other inputs. The grid and its panel are only touched when rows
    /// come back, so an empty result leaves the earlier binding in place.
    /// </summary>
    private void BindTestCategoryForNewGrade()
    {
        try
        {
            dbobj.dbManager.Open();
            // Eight parameters are declared, and indices 0 to 7 are each filled below.
            dbobj.dbManager.CreateParameters(8);
            dbobj.dbManager.AddParameters(0, "@flag", 2, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(1, "@TestCatId", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(2, "@TestCatNm", "temp", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(3, "@TestCatDescription", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(4, "@Quantity", 0, ParameterDirection.Input);
            // Outputs are declared with a size of 150, and none of them are read in this method.
            dbobj.dbManager.AddParameters(5, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(6, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(7, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
            DataSet dsTestCategory = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbTestCategory");
            // The && stops before Tables[0] is read when the DataSet has no table.
            if (dsTestCategory.Tables.Count != 0 && dsTestCategory.Tables[0].Rows.Count > 0)
            {
                gridGradeCategory.DataSource = dsTestCategory;
                gridGradeCategory.DataBind();
                // Calling Update on upGradeInfo sends the new rows back in a partial postback.
                upGradeInfo.Update();
            }
        }
        catch (Exception ex)
        {

        }
        finally
        {
            // Dispose runs whether or not the call succeeded, and the next method opens the
            // manager again from the start.
            dbobj.dbManager.Dispose();

        }
    }
    /// <summary>
    /// Same pattern for test types, using sp_tbTestTypeMaster with flag 2 and nine parameters,
    /// bound to gridGradeTesstType.
    /// </summary>
    private void BindTestTypeForNewGrade()
    {
        try
        {
            dbobj.dbManager.Open();
            dbobj.dbManager.CreateParameters(9);
            dbobj.dbManager.AddParameters(0, "@flag", 2, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(1, "@TestTypeId", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(2, "@TestCatID", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(3, "@TestTypeNm", "temp", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(4, "@TestTypeDescription", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(5, "@Observation", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(6, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(7, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(8, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
            DataSet dsTestType = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbTestTypeMaster");
            if (dsTestType.Tables.Count != 0 && dsTestType.Tables[0].Rows.Count > 0)
            {

                gridGradeTesstType.DataSource = dsTestType;
                gridGradeTesstType.DataBind();
                // Column 2 is hidden again after every bind of this grid. The same line follows
                // the flag 18 bind in gridGradeCategory_RowCommand.
                gridGradeTesstType.Columns[2].Visible = false;
                upGradeInfo.Update();
            }
        }
        catch (Exception ex)
        {

        }
        finally
        {
            dbobj.dbManager.Dispose();

        }
    }

    /// <summary>
    /// Fills the add popup's test-type list with every test type, using TestTypeNm as the text and
    /// TestTypeId as the value. All three branches insert "Select" at index 0, so the list ends
    /// with at least that item unless the call throws.
    /// </summary>
    private void FillAddTestType()
    {
        try
        {
            // Clearing first keeps repeat calls from appending a second copy of the items.
            ddladdtesttype.Items.Clear();
            dbobj.dbManager.Open();
            dbobj.dbManager.CreateParameters(9);
            dbobj.dbManager.AddParameters(0, "@flag", 2, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(1, "@TestTypeId", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(2, "@TestCatID", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(3, "@TestTypeNm", "temp", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(4, "@TestTypeDescription", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(5, "@Observation", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(6, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(7, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(8, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
            DataSet dsTestType = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbTestTypeMaster");
            if (dsTestType.Tables.Count != 0)
            {
                if (dsTestType.Tables[0].Rows.Count > 0)
                {
                    ddladdtesttype.DataSource = dsTestType.Tables[0];
                    ddladdtesttype.DataTextField = "TestTypeNm";
                    ddladdtesttype.DataValueField = "TestTypeId";
                    ddladdtesttype.DataBind();
                    // Items.Insert with a string creates a ListItem whose text and value are both
                    // "Select", which is why save and update compare SelectedValue with "Select".
                    ddladdtesttype.Items.Insert(0, "Select");
                }
                else
                {
                    ddladdtesttype.Items.Insert(0, "Select");
                }
            }
            else
            {
                ddladdtesttype.Items.Insert(0, "Select");
            }
        }
        catch (Exception ex)
        {

        }
        finally
        {
            dbobj.dbManager.Dispose();

        }
    }
    /// <summary>
    /// Same as FillAddTestType, but for the update popup's list, in which GetGradeDetails later
    /// selects the stored TestTypeID.
    /// </summary>
    private void FillEditTestType()
    {
        try
        {
            ddledittesttype.Items.Clear();
            dbobj.dbManager.Open();
            dbobj.dbManager.CreateParameters(9);
            dbobj.dbManager.AddParameters(0, "@flag", 2, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(1, "@TestTypeId", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(2, "@TestCatID", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(3, "@TestTypeNm", "temp", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(4, "@TestTypeDescription", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(5, "@Observation", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(6, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(7, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(8, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
            DataSet dsTestType = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbTestTypeMaster");
            if (dsTestType.Tables.Count != 0)
            {
                if (dsTestType.Tables[0].Rows.Count > 0)
                {
                    ddledittesttype.DataSource = dsTestType.Tables[0];
                    ddledittesttype.DataTextField = "TestTypeNm";
                    ddledittesttype.DataValueField = "TestTypeId";
                    ddledittesttype.DataBind();
                    ddledittesttype.Items.Insert(0, "Select");
                }
                else
                {
                    ddledittesttype.Items.Insert(0, "Select");
                }
            }
            else
            {
                ddledittesttype.Items.Insert(0, "Select");
            }
        }
        catch (Exception ex)
        {

        }
        finally
        {
            dbobj.dbManager.Dispose();

        }
    }
    /// <summary>
    /// Fills ddlSpecification, the search filter, from sp_tbSpecification with flag 2, using SpecNm
    /// as the text and SpecID as the value. BindConditionalData treats index 0 as no filter.
    /// </summary>
    private void FillSpecification()
    {
        try
        {
            dbobj.dbManager.Open();
            dbobj.dbManager.CreateParameters(7);
            dbobj.dbManager.AddParameters(0, "@flag", 2, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(1, "@SpecID", "0", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(2, "@SpecNm", "", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(3, "@SpecDescription", "", ParameterDirection.Input);
            // On this procedure @ResultId is declared as an output with the value 0 and no size
            // argument.
            dbobj.dbManager.AddParameters(4, "@ResultId", 0, ParameterDirection.Output);
            dbobj.dbManager.AddParameters(5, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(6, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
            DataSet dsSpecification = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbSpecification");
            if (dsSpecification.Tables.Count != 0)
            {
                if (dsSpecification.Tables[0].Rows.Count > 0)
                {
                    ddlSpecification.DataSource = dsSpecification.Tables[0];
                    ddlSpecification.DataTextField = "SpecNm";
                    ddlSpecification.DataValueField = "SpecID";
                    ddlSpecification.DataBind();
                    ddlSpecification.Items.Insert(0, "Select");
                }
                else
                {
                    ddlSpecification.Items.Insert(0, "Select");
                }
            }
            else
            {
                ddlSpecification.Items.Insert(0, "Select");
            }
        }
        catch (Exception ex)
        {
        }
        finally
        {
            dbobj.dbManager.Dispose();

        }
    }
    /// <summary>
    /// Specification list for the add popup. fnSaveGrade converts its SelectedValue to an int only
    /// after ruling out "" and "Select".
    /// </summary>
    private void FillAddSpecification()
    {
        try
        {
            ddladdSpec.Items.Clear();
            dbobj.dbManager.Open();
            dbobj.dbManager.CreateParameters(7);
            dbobj.dbManager.AddParameters(0, "@flag", 2, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(1, "@SpecID", "0", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(2, "@SpecNm", "", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(3, "@SpecDescription", "", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(4, "@ResultId", 0, ParameterDirection.Output);
            dbobj.dbManager.AddParameters(5, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(6, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
            DataSet dsSpecification = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbSpecification");
            if (dsSpecification.Tables.Count != 0)
            {
                if (dsSpecification.Tables[0].Rows.Count > 0)
                {
                    ddladdSpec.DataSource = dsSpecification.Tables[0];
                    ddladdSpec.DataTextField = "SpecNm";
                    ddladdSpec.DataValueField = "SpecID";
                    ddladdSpec.DataBind();
                    ddladdSpec.Items.Insert(0, "Select");
                }
                else
                {
                    ddladdSpec.Items.Insert(0, "Select");
                }
            }
            else
            {
                ddladdSpec.Items.Insert(0, "Select");
            }
        }
        catch (Exception ex)
        {
        }
        finally
        {
            dbobj.dbManager.Dispose();

        }
    }
    /// <summary>
    /// Specification list for the update popup. GetGradeDetails sets its SelectedValue to the
    /// grade's SpecID.
    /// </summary>
    private void FillEditSpecification()
    {
        try
        {
            ddleditspec.Items.Clear();
            dbobj.dbManager.Open();
            dbobj.dbManager.CreateParameters(7);
            dbobj.dbManager.AddParameters(0, "@flag", 2, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(1, "@SpecID", "0", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(2, "@SpecNm", "", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(3, "@SpecDescription", "", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(4, "@ResultId", 0, ParameterDirection.Output);
            dbobj.dbManager.AddParameters(5, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(6, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
            DataSet dsSpecification = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbSpecification");
            if (dsSpecification.Tables.Count != 0)
            {
                if (dsSpecification.Tables[0].Rows.Count > 0)
                {
                    ddleditspec.DataSource = dsSpecification.Tables[0];
                    ddleditspec.DataTextField = "SpecNm";
                    ddleditspec.DataValueField = "SpecID";
                    ddleditspec.DataBind();
                    ddleditspec.Items.Insert(0, "Select");
                }
                else
                {
                    ddleditspec.Items.Insert(0, "Select");
                }
            }
            else
            {
                ddleditspec.Items.Insert(0, "Select");
            }
        }
        catch (Exception ex)
        {
        }
        finally
        {
            dbobj.dbManager.Dispose();

        }
    }
    /// <summary>
    /// Category list for the add popup. Its SelectedIndexChanged handler narrows ddladdtesttype to
    /// the test types of the picked category.
    /// </summary>
    private void FillAddTestCategory()
    {
        try
        {
            ddladdtestCategory.Items.Clear();
            dbobj.dbManager.Open();
            dbobj.dbManager.CreateParameters(8);
            dbobj.dbManager.AddParameters(0, "@flag", 2, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(1, "@TestCatId", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(2, "@TestCatNm", "temp", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(3, "@TestCatDescription", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(4, "@Quantity", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(5, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(6, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(7, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
            DataSet dsTestCategory = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbTestCategory");
            if (dsTestCategory.Tables.Count != 0)
            {
                if (dsTestCategory.Tables[0].Rows.Count > 0)
                {
                    ddladdtestCategory.DataSource = dsTestCategory.Tables[0];
                    ddladdtestCategory.DataTextField = "TestCatNm";
                    ddladdtestCategory.DataValueField = "TestCatId";
                    ddladdtestCategory.DataBind();
                    ddladdtestCategory.Items.Insert(0, "Select");
                }
                else
                {
                    ddladdtestCategory.Items.Insert(0, "Select");
                }
            }
            else
            {
                ddladdtestCategory.Items.Insert(0, "Select");
            }
        }
        catch (Exception ex)
        {

        }
        finally
        {
            dbobj.dbManager.Dispose();

        }
    }
    /// <summary>
    /// Category list for the update popup. ddledittestcategory_SelectedIndexChanged narrows
    /// ddledittesttype from it in the same way.
    /// </summary>
    private void FillEditTestCategory()
    {
        try
        {
            ddledittestcategory.Items.Clear();
            dbobj.dbManager.Open();
            dbobj.dbManager.CreateParameters(8);
            dbobj.dbManager.AddParameters(0, "@flag", 2, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(1, "@TestCatId", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(2, "@TestCatNm", "temp", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(3, "@TestCatDescription", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(4, "@Quantity", 0, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(5, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(6, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(7, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
            DataSet dsTestCategory = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbTestCategory");
            if (dsTestCategory.Tables.Count != 0)
            {
                if (dsTestCategory.Tables[0].Rows.Count > 0)
                {
                    ddledittestcategory.DataSource = dsTestCategory.Tables[0];
                    ddledittestcategory.DataTextField = "TestCatNm";
                    ddledittestcategory.DataValueField = "TestCatId";
                    ddledittestcategory.DataBind();
                    ddledittestcategory.Items.Insert(0, "Select");
                }
                else
                {
                    ddledittestcategory.Items.Insert(0, "Select");
                }
            }
            else
            {
                ddledittestcategory.Items.Insert(0, "Select");
            }
        }
        catch (Exception ex)
        {

        }
        finally
        {
            dbobj.dbManager.Dispose();

        }
    }
    
    /// <summary>
    /// Reading this property flips the stored direction and returns the new value. Each read counts
    /// as one toggle: starting from "", the first read gives "desc" and the next gives "asc".
    /// Repeated clicks on a column header therefore alternate. Any extra read in a code path,
    /// including the rebinds after save, update and delete, also flips it.
    /// </summary>
    public string sortOrder
    {
        get
        {
            if (ViewState["sortOrder"].ToString() == "desc")
            {
                ViewState["sortOrder"] = "asc";
            }
            else
            {
                ViewState["sortOrder"] = "desc";
            }
            return ViewState["sortOrder"].ToString();
        }
        set { ViewState["sortOrder"] = value; }
    }
    /// <summary>
    /// Loads every grade with flag 2 and binds the rows to gdvGrades through the table's
    /// DefaultView. For example, sortExp "GradeCode" with sortDir "asc" sets the view's Sort to
    /// "GradeCode asc". When there is no table or no row, the grid is hidden and lblMsg shown
    /// instead.
    /// </summary>
    private void BindGradeData(string sortExp, string sortDir)
    {
        try
        {
            // Binding null first empties the grid, so a load that fails or returns nothing does
            // not leave old rows on screen.
            gdvGrades.DataSource = null;
            gdvGrades.DataBind();
            dbobj.dbManager.Open();
            dbobj.dbManager.CreateParameters(9);
            dbobj.dbManager.AddParameters(0, "@flag", 2, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(1, "@GradeID", "0", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(2, "@SpecID", "0", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(3, "@TestTypeID", "0", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(4, "@GradeCode", "", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(5, "@GradeDescription", "", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(6, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(7, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(8, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
            DataSet dsGrade = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbGradeMaster");
            if (dsGrade.Tables.Count != 0)
            {
                if (dsGrade.Tables[0].Rows.Count > 0)
                {

                    DataView dvGrade = dsGrade.Tables[0].DefaultView;
                    if (sortExp != string.Empty)
                    {
                        dvGrade.Sort = string.Format("{0} {1}", sortExp, sortDir);
                    }
                    gdvGrades.Visible = true;
                    gdvGrades.DataSource = dvGrade;
                    gdvGrades.DataBind();
                    lblMsg.Visible = false;
                }
                else
                {
                    gdvGrades.Visible = false;
                    lblMsg.Visible = true;
                }
            }
            else
            {
                gdvGrades.Visible = false;
                lblMsg.Visible = true;
            }
        }
        catch (Exception ex)
        {
            // Any failure in the load shows a single alert, and the grid stays empty from the
            // reset above.
            ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "UserMessage", "<script language=\"javascript\">" +
                "alert('Records Could Not Be Loaded. '); " + "</script>", false);
        }
        finally
        {
            // The TestTypeId entry in view state is reset after every load, whether the load
            // succeeded or not.
            ViewState["TestTypeId"] = "";
            dbobj.dbManager.Dispose();

        }
    }
    /// <summary>
    /// Same query as BindGradeData, then filtered in memory by the specification chosen in
    /// ddlSpecification. Search, column sorting and paging all come through here, so the filter
    /// stays in force across them.
    /// </summary>
    private void BindConditionalData(string sortExp, string sortDir)
    {
        try
        {
            gdvGrades.DataSource = null;
            gdvGrades.DataBind();
            dbobj.dbManager.Open();
            dbobj.dbManager.CreateParameters(9);
            dbobj.dbManager.AddParameters(0, "@flag", 2, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(1, "@GradeID", "0", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(2, "@SpecID", "0", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(3, "@TestTypeID", "0", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(4, "@GradeCode", "", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(5, "@GradeDescription", "", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(6, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(7, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(8, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
            DataSet dsGrade = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbGradeMaster");
            if (dsGrade.Tables.Count != 0)
            {
                if (dsGrade.Tables[0].Rows.Count > 0)
                {
                    string filterExpression = "";
                    DataView dvGrade = dsGrade.Tables[0].DefaultView;
                    // Index 0 is the "Select" entry, so only a real choice filters. For example, a
                    // selected value of 7 gives the filter "SpecID=7".
                    if (ddlSpecification.SelectedIndex > 0)
                    {
                        filterExpression = "SpecID=" + ddlSpecification.SelectedValue;
                    }
                    if (filterExpression != "")
                    {
                        dvGrade.RowFilter = filterExpression;
                    }
                    if (sortExp != string.Empty)
                    {
                        dvGrade.Sort = string.Format("{0} {1}", sortExp, sortDir);
                    }
                    // The count is taken after filtering. A specification with no grades therefore
                    // hides the grid and shows lblMsg even though the table had rows.
                    if (dvGrade.Count > 0)
                    {
                        gdvGrades.Visible = true;
                        gdvGrades.DataSource = dvGrade;
                        gdvGrades.DataBind();
                        lblMsg.Visible = false;
                        // This refreshes the grid's update panel so a partial postback shows the
                        // filtered rows.
                        upGradeMaster.Update();
                    }
                    else
                    {
                        gdvGrades.Visible = false;
                        lblMsg.Visible = true;
                    }
                }
                else
                {
                    gdvGrades.Visible = false;
                    lblMsg.Visible = true;
                }
            }
            else
            {
                gdvGrades.Visible = false;
                lblMsg.Visible = true;
            }
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "UserMessage", "<script language=\"javascript\">" +
                "alert('Records Could Not Be Loaded. '); " + "</script>", false);
        }
        finally
        {
            ViewState["TestTypeId"] = "";
            dbobj.dbManager.Dispose();

        }
    }
    /// <summary>
    /// Reads one grade with flag 3 and fills the update popup's two text boxes and three dropdowns
    /// from the first row. Setting a DropDownList SelectedValue that is not among its items throws,
    /// which ends in the empty catch and leaves the later fields unset. The text boxes are set
    /// first and so are filled even then.
    /// </summary>
    private void GetGradeDetails(int GradeID)
    {
        try
        {
            dbobj.dbManager.Open();
            dbobj.dbManager.CreateParameters(9);
            dbobj.dbManager.AddParameters(0, "@flag", 3, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(1, "@GradeID", GradeID, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(2, "@SpecID", "0", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(3, "@TestTypeID", "0", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(4, "@GradeCode", "", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(5, "@GradeDescription", "", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(6, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(7, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(8, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
            DataSet dsGrade = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbGradeMaster");
            if (dsGrade.Tables.Count != 0 && dsGrade.Tables[0].Rows.Count != 0)
            {
                // Trim strips leading and trailing spaces from the stored values before they are
                // shown for editing.
                txtUpdateGradeCode.Text = Convert.ToString(dsGrade.Tables[0].Rows[0]["GradeCode"]).Trim();
                txtUpdateGradeDesc.Text = Convert.ToString(dsGrade.Tables[0].Rows[0]["GradeDescription"]).Trim();
                ddleditspec.SelectedValue = Convert.ToString(dsGrade.Tables[0].Rows[0]["SpecID"]).Trim();
                ddledittestcategory.SelectedValue = Convert.ToString(dsGrade.Tables[0].Rows[0]["TestCatID"]).Trim();
                ddledittesttype.SelectedValue = Convert.ToString(dsGrade.Tables[0].Rows[0]["TestTypeID"]).Trim();
                upUpdateGrade.Update();
            }
        }
        catch (Exception ex)
        {

        }
        finally
        {
            dbobj.dbManager.Dispose();
        }
    }
    /// <summary>
    /// Inserts one grade with flag 1 from the add popup's fields. When ResultId is "1", the method
    /// writes an audit record, hides the popups, shows a success alert and rebinds the grid. When
    /// it is "2", it hides the popups and shows an "already exists" alert. Any other value shows no
    /// message.
    /// </summary>
    private void fnSaveGrade()
    {
        string strScript = string.Empty;
        string strMsg = string.Empty;
        try
        {
            // Both checks rule out an empty list and the "Select" entry before Convert.ToInt32
            // below. If either fails, no call is made, and only the buttons and the two text boxes
            // are reset.
            if (ddladdSpec.SelectedValue != "" && ddladdSpec.SelectedValue != "Select" && ddladdtesttype.SelectedValue != "" && ddladdtesttype.SelectedValue != "Select")
            {
                dbobj.dbManager.Open();
                dbobj.dbManager.CreateParameters(9);
                dbobj.dbManager.AddParameters(0, "@flag", 1, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(1, "@GradeID", "0", ParameterDirection.Input);
                dbobj.dbManager.AddParameters(2, "@SpecID", Convert.ToInt32(ddladdSpec.SelectedValue), ParameterDirection.Input);
                dbobj.dbManager.AddParameters(3, "@TestTypeID", Convert.ToInt32(ddladdtesttype.SelectedValue), ParameterDirection.Input);
                dbobj.dbManager.AddParameters(4, "@GradeCode", txtGradeCode.Text, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(5, "@GradeDescription", txtGradeDesc.Text, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(6, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.AddParameters(7, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.AddParameters(8, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.ExecuteNonQuery(CommandType.StoredProcedure, "sp_tbGradeMaster");
                // Outputs are read by position, matching the AddParameters indices above: 6 is
                // @ResultId, 7 is @OutParaID and 8 is @OutParaTable.
                if (dbobj.dbManager.Parameters[6].Value.ToString().Trim() == "1")
                {
                    if (dbobj.dbManager.Parameters[7].Value.ToString().Trim() != "")
                    {
                        // newGradeid and stroperation are fields, so an empty output here keeps
                        // whatever an earlier call in the same request stored.
                        newGradeid = Convert.ToInt32(dbobj.dbManager.Parameters[7].Value.ToString().Trim());
                    }
                    if (dbobj.dbManager.Parameters[8].Value.ToString().Trim() != "")
                    {
                        stroperation = dbobj.dbManager.Parameters[8].Value.ToString().Trim();

                    }
                    // The audit call takes the session user, a formatted timestamp, the Grade
                    // action category, the new id, the operation text and the NewGradeCreated
                    // comment.
                    clsFunction objFunction = new clsFunction();
                    DateTime now = DateTime.Now;
                    // This uses the 24-hour clock, so 2:05 in the afternoon is "14:05".
                    string strDate = now.ToString("MM/dd/yy HH:mm");
                    objFunction.Insert_AuditData(Convert.ToInt32(Session["UserId"]), strDate, 
                        Convert.ToInt32(clsFunction.eActionCategory.Grade),
                        newGradeid, stroperation,Convert.ToInt32(clsFunction.eActionComment.NewGradeCreated),"Received");
                    // Both popups are hidden through an inline display style added to their
                    // panels.
                    pnlNewGrade.Style.Add("display", "none");
                    pnlUpdateGrade.Style.Add("display", "none");
                    strScript = "Record Saved Successfully. ";
                    strMsg = "<script language=\"javascript\">" +
                        "alert('" + strScript + "'); " + "</script>";
                    ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "UserMessage", strMsg, false);
                    // The rebind passes no sort expression and reads ddlSpecification nowhere, so
                    // a search filter in force before the save is gone afterwards.
                    BindGradeData("", sortOrder);
                }
                else if (dbobj.dbManager.Parameters[6].Value.ToString().Trim() == "2")
                {
                    pnlNewGrade.Style.Add("display", "none");
                    pnlUpdateGrade.Style.Add("display", "none");

                    strScript = "TestType Already Exist! ";
                    strMsg = "<script language=\"javascript\">" +
                   "alert('" + strScript + "');" + "</script>";
                    ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "UserMessage", strMsg, false);
                }
            }
            btnCancel.Style.Add("Display", "");
            btnSaveGrade.Style.Add("Display", "");
            // The input boxes are cleared unless the save throws, in which case the typed values
            // stay for another try.
            txtGradeCode.Text = string.Empty;
            txtGradeDesc.Text = string.Empty;
        }
        catch (Exception ex)
        {
            strMsg = "<script language=\"javascript\">" +
                "alert('Record Not Saved. '); " + "</script>";
            ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "UserMessage", strMsg, false);
        }
        finally
        {
            dbobj.dbManager.Dispose();
        }
    }
    /// <summary>
    /// Updates the grade whose id the View command stored in ViewState["GradeID"], using flag 5 and
    /// the update popup's fields. Results are handled as in a save, but the audit record uses the
    /// EditGrade category and the GradeEdited comment.
    /// </summary>
    private void fnUpdateGrade()
    {
        try
        {
            if (ddleditspec.SelectedValue != "" && ddleditspec.SelectedValue != "Select" && ddledittesttype.SelectedValue != "" && ddledittesttype.SelectedValue != "Select")
            {
                dbobj.dbManager.Open();
                dbobj.dbManager.CreateParameters(9);
                dbobj.dbManager.AddParameters(0, "@flag", 5, ParameterDirection.Input);
                // An empty GradeID makes Convert.ToInt32 throw FormatException, and the catch then
                // shows the Record Not Updated alert.
                dbobj.dbManager.AddParameters(1, "@GradeID", Convert.ToInt32(ViewState["GradeID"]), ParameterDirection.Input);
                dbobj.dbManager.AddParameters(2, "@SpecID", Convert.ToInt32(ddleditspec.SelectedValue), ParameterDirection.Input);
                dbobj.dbManager.AddParameters(3, "@TestTypeID", Convert.ToInt32(ddledittesttype.SelectedValue), ParameterDirection.Input);
                dbobj.dbManager.AddParameters(4, "@GradeCode", txtUpdateGradeCode.Text, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(5, "@GradeDescription", txtUpdateGradeDesc.Text, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(6, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.AddParameters(7, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.AddParameters(8, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.ExecuteNonQuery(CommandType.StoredProcedure, "sp_tbGradeMaster");
                string strScript = string.Empty;
                string strMsg = string.Empty;
                if (dbobj.dbManager.Parameters[6].Value.ToString().Trim() == "1")
                {
                    if (dbobj.dbManager.Parameters[7].Value.ToString().Trim() != "")
                    {
                        newGradeid = Convert.ToInt32(dbobj.dbManager.Parameters[7].Value.ToString().Trim());
                    }
                    if (dbobj.dbManager.Parameters[8].Value.ToString().Trim() != "")
                    {
                        stroperation = dbobj.dbManager.Parameters[8].Value.ToString().Trim();

                    }
                    clsFunction objFunction = new clsFunction();
                    DateTime now = DateTime.Now;
                    string strDate = now.ToString("MM/dd/yy HH:mm");
                    objFunction.Insert_AuditData(Convert.ToInt32(Session["UserId"]), strDate,
                        Convert.ToInt32(clsFunction.eActionCategory.EditGrade),
                        newGradeid, stroperation, Convert.ToInt32(clsFunction.eActionComment.GradeEdited), "Received");
                    // After the id is cleared, a second update without a new View selection throws
                    // at the conversion above.
                    ViewState["GradeID"] = "";
                    pnlUpdateGrade.Style.Add("display", "none");
                    pnlUGrade.Style.Add("display", "none");
                    strScript = "Record Updated Successfully. ";
                    strMsg = "<script language=\"javascript\">" +
                        "alert('" + strScript + "'); " + "</script>";

                    ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "UserMessage", strMsg, false);
                    // As after a save, the full grade list is rebound with no specification
                    // filter.
                    BindGradeData("", sortOrder);
                }
                else if (dbobj.dbManager.Parameters[6].Value.ToString().Trim() == "2")
                {
                    pnlUpdateGrade.Style.Add("display", "none");
                    pnlNewGrade.Style.Add("display", "none");

                    strScript = "TestType Already Exist! ";
                    strMsg = "<script language=\"javascript\">" +
                    "alert('" + strScript + "');" + "</script>";
                    ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "UserMessage", strMsg, false);
                }
            }
            btnUpdateCancel.Style.Add("Display", "");
            btnUpdateGrade.Style.Add("Display", "");
            // As with a save, the update fields are emptied unless the update throws.
            txtUpdateGradeCode.Text = string.Empty;
            txtUpdateGradeDesc.Text = string.Empty;
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "UserMessage", "<script language=\"javascript\">" +
                "alert('Record Not Updated. '); " + "</script>", false);
        }
        finally
        {
            dbobj.dbManager.Dispose();
        }
    }
    /// <summary>
    /// The page index must be set before rebinding so that the new data source is shown at the
    /// requested page. The rows keep the specification filter and the last sort, in its current
    /// direction.
    /// </summary>
    protected void gdvGrades_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gdvGrades.PageIndex = e.NewPageIndex;
        // Convert.ToString turns a missing SortExp into "", so paging before any header click
        // stays unsorted.
        BindConditionalData(Convert.ToString(ViewState["SortExp"]), ViewState["sortOrder"].ToString());
    }
    /// <summary>
    /// Handles the grid's View link. The row comes from the clicked control's naming container. The
    /// grade id comes from the command argument and the specification id from data key value 1, and
    /// both go into view state for the later update and edit calls.
    /// </summary>
    protected void gdvGrades_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        int iSpecID = 0;
        GridViewRow gvr = ((Control)e.CommandSource).NamingContainer as GridViewRow;
        if (e.CommandName.Trim() == "View")
        {
            LinkButton ThisButton = (LinkButton)e.CommandSource;
            iSpecID = int.Parse(gdvGrades.DataKeys[gvr.RowIndex].Values[1].ToString());
            
            int iGradeID = Convert.ToInt32(e.CommandArgument);
            ViewState["GradeID"] = Convert.ToString(iGradeID);
            ViewState["SpecID"] = Convert.ToString(iSpecID);
            // GetGradeDetails runs before BindGradeDetails, and the second may overwrite
            // ViewState["SpecID"] with the value from its own query.
            GetGradeDetails(iGradeID);
            // The link's text is passed as the grade code for the flag 15 and flag 17 lookups.
            BindGradeDetails(iSpecID, ThisButton.Text);
            // The popup is shown only after both loads, so it opens with its fields already
            // filled.
            mdlPopupUpdateGrade.Show();
        }
    }
    /// <summary>
    /// Makes two sp_tbGradeMaster calls, and both are skipped when specid is 0. The first, flag 15
    /// with the specification and grade code, binds gridGradeCategory. The second, flag 17 with
    /// only the grade code, fills the edit text boxes. There is no catch, so a failure reaches the
    /// RowCommand caller once the finally has disposed the manager.
    /// </summary>
    protected void BindGradeDetails(int specid, string gradecode)
    {
        try
        {
            if (specid != 0)
            {
                dbobj.dbManager.Open();
                dbobj.dbManager.CreateParameters(9);
                dbobj.dbManager.AddParameters(0, "@flag", 15, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(1, "@GradeID", 0, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(2, "@SpecID", specid, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(3, "@TestTypeID", "0", ParameterDirection.Input);
                dbobj.dbManager.AddParameters(4, "@GradeCode", gradecode, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(5, "@GradeDescription", "", ParameterDirection.Input);
                dbobj.dbManager.AddParameters(6, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.AddParameters(7, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.AddParameters(8, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
                DataSet dsGradecategory = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbGradeMaster");
                // The manager is closed between the two calls and opened again before the second
                // one.
                dbobj.dbManager.Close();
                if (dsGradecategory.Tables.Count != 0 && dsGradecategory.Tables[0].Rows.Count > 0)
                {
                    // The grid is bound only when rows come back, so an empty result keeps the
                    // categories bound earlier.
                    gridGradeCategory.DataSource = dsGradecategory;
                    gridGradeCategory.DataBind();
                    updatepnlGradeInfo.Update();
                }
            }
            if (specid != 0)
            {
                dbobj.dbManager.Open();
                dbobj.dbManager.CreateParameters(9);
                dbobj.dbManager.AddParameters(0, "@flag", 17, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(1, "@GradeID", 0, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(2, "@SpecID", "0", ParameterDirection.Input);
                dbobj.dbManager.AddParameters(3, "@TestTypeID", "0", ParameterDirection.Input);
                dbobj.dbManager.AddParameters(4, "@GradeCode", gradecode, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(5, "@GradeDescription", "", ParameterDirection.Input);
                dbobj.dbManager.AddParameters(6, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.AddParameters(7, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.AddParameters(8, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
                DataSet dsGrade = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbGradeMaster");
                if (dsGrade.Tables.Count != 0 && dsGrade.Tables[0].Rows.Count != 0)
                {

                    txteditGrade.Text = Convert.ToString(dsGrade.Tables[0].Rows[0]["GradeCode"]).Trim();
                    txteditGradeDescription.Text = Convert.ToString(dsGrade.Tables[0].Rows[0]["GradeDescription"]).Trim();
                    // fnEditGrade saves the picked test types under this specification.
                    ViewState["SpecID"] = Convert.ToString(dsGrade.Tables[0].Rows[0]["SpecID"]).Trim();
                    updatepnlGradeInfo.Update();
                }
            }
        }
        finally
        {
            dbobj.dbManager.Dispose();
        }
    }
    protected void gdvGrades_Sorting(object sender, GridViewSortEventArgs e)
    {
        // The header's sort expression is used with a toggled direction, so clicking the same
        // column again reverses the order. Paging keeps the expression.
        ViewState["SortExp"] = e.SortExpression;
        BindConditionalData(e.SortExpression, sortOrder);
    }
    /// <summary>
    /// Wires each data row's Chk checkbox to call the client function ChildClick with the header
    /// ChkAll checkbox's client id. Only rows whose state is exactly Normal or Alternate get the
    /// handler, so rows in a selected or edit state do not.
    /// </summary>
    protected void gdvGrades_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            if (e.Row.RowState == DataControlRowState.Normal || e.Row.RowState == DataControlRowState.Alternate)
            {
                // Cells[1] must contain a control named Chk. Otherwise FindControl returns null
                // and setting the attribute throws.
                CheckBox chk = (CheckBox)e.Row.Cells[1].FindControl("Chk");
                CheckBox chkHeader = (CheckBox)gdvGrades.HeaderRow.FindControl("ChkAll");
                chk.Attributes["onclick"] = string.Format(
                    "javascript:ChildClick(this,'{0}');",
                    chkHeader.ClientID);
            }
        }
    }
    /// <summary>
    /// Deletes each checked grade with its own flag 4 call. A ResultId of "0" counts as deleted and
    /// is audited with the DeleteGrade category. Any other value adds the row's link text to
    /// strUpdated, and the final alert names those grades instead of reporting success.
    /// </summary>
    protected void btnDeleteGrade_Click(object sender, EventArgs e)
    {
        CheckBox chkRow;
        int iGradeID = 0;
        string strUpdated = "";
        string strScript = string.Empty;
        string strMsg = string.Empty;
        foreach (GridViewRow row in gdvGrades.Rows)
        {
            chkRow = (CheckBox)row.FindControl("Chk");
            if (chkRow.Checked)
            {
                // Value is the first data key of the row, converted to the grade id.
                iGradeID = Convert.ToInt32(gdvGrades.DataKeys[row.RowIndex].Value.ToString());
                try
                {
                    dbobj.dbManager.Open();
                    dbobj.dbManager.CreateParameters(9);
                    dbobj.dbManager.AddParameters(0, "@flag", 4, ParameterDirection.Input);
                    dbobj.dbManager.AddParameters(1, "@GradeID", iGradeID, ParameterDirection.Input);
                    dbobj.dbManager.AddParameters(2, "@SpecID", "0", ParameterDirection.Input);
                    dbobj.dbManager.AddParameters(3, "@TestTypeID", "0", ParameterDirection.Input);
                    dbobj.dbManager.AddParameters(4, "@GradeCode", "", ParameterDirection.Input);
                    dbobj.dbManager.AddParameters(5, "@GradeDescription", "", ParameterDirection.Input);
                    dbobj.dbManager.AddParameters(6, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
                    dbobj.dbManager.AddParameters(7, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
                    dbobj.dbManager.AddParameters(8, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
                    dbobj.dbManager.ExecuteNonQuery(CommandType.StoredProcedure, "sp_tbGradeMaster");
                    if (dbobj.dbManager.Parameters[6].Value.ToString().Trim() == "0")
                    {
                        if (dbobj.dbManager.Parameters[7].Value.ToString().Trim() != "")
                        {
                            // As on save, an empty @OutParaID keeps the id from an earlier row in
                            // this loop for the audit record.
                            newGradeid = Convert.ToInt32(dbobj.dbManager.Parameters[7].Value.ToString().Trim());
                        }
                        if (dbobj.dbManager.Parameters[8].Value.ToString().Trim() != "")
                        {
                            stroperation = dbobj.dbManager.Parameters[8].Value.ToString().Trim();

                        }
                        clsFunction objFunction = new clsFunction();
                        DateTime now = DateTime.Now;
                        string strDate = now.ToString("MM/dd/yy HH:mm");
                        objFunction.Insert_AuditData(Convert.ToInt32(Session["UserId"]), strDate,
                            Convert.ToInt32(clsFunction.eActionCategory.DeleteGrade),
                            newGradeid, stroperation, Convert.ToInt32(clsFunction.eActionComment.GradeDeleted), "Received");
                    }
                    else
                    {
                        // Names are joined with commas. For example, rows G1 and G2 give "G1,G2".
                        if (strUpdated == "")
                            strUpdated = ((LinkButton)row.FindControl("lnkbtnGradeName")).Text;
                        else
                            strUpdated = strUpdated + "," + ((LinkButton)row.FindControl("lnkbtnGradeName")).Text;
                    }
                }
                catch (Exception ex)
                {
                    // A call that throws registers its own alert, and the loop goes on to the next
                    // checked row.
                    strScript = "Can not delete this TestType. Because it is in use.";
                    strMsg = "<script language=\"javascript\">" +
                              "alert('" + strScript + "'); " + "</script>";
                    ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "UserMessage", strMsg, false);
                }
            }
        }
        if (strUpdated == "")
            strScript = "Record Deleted Successfully. ";
        else
            strScript = "Cannot Delete " + HttpUtility.JavaScriptStringEncode(strUpdated) + " Because It is in used";

        strMsg = "<script language=\"javascript\">" +
                 "alert('" + strScript + "'); " + "</script>";
        ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "UserMessage", strMsg, false);
        // The grid is rebound after the loop whether or not any row was checked. This rebind drops
        // the specification filter.
        BindGradeData("", sortOrder);
    }
    protected void btnUpdateGrade_Click(object sender, EventArgs e)
    {
        fnUpdateGrade();
    }
    /// <summary>
    /// Both click handlers only delegate to fnSaveGrade and fnUpdateGrade, which do all the
    /// checking and messaging.
    /// </summary>
    protected void btnSaveGrade_Click(object sender, EventArgs e)
    {
        fnSaveGrade();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Search passes no sort expression. ViewState["SortExp"] still holds any earlier column,
        // so paging afterwards sorts by that column again.
        BindConditionalData("", sortOrder);
    }
    /// <summary>
    /// When a real category is picked, reloads ddladdtesttype with flag 12 and that category's id,
    /// so only its test types remain. Picking "Select" leaves the list as it was. There is no catch
    /// here, so a failure propagates after the finally disposes the manager.
    /// </summary>
    protected void ddladdtestCategory_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddladdtestCategory.SelectedIndex > 0 && ddladdtestCategory.SelectedValue != "Select")
        {
            ddladdtesttype.Items.Clear();
            try
            {
                dbobj.dbManager.Open();
                dbobj.dbManager.CreateParameters(9);
                dbobj.dbManager.AddParameters(0, "@flag", 12, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(1, "@TestTypeId", 0, ParameterDirection.Input);
                // SelectedValue is the TestCatId bound in FillAddTestCategory, and Convert.ToInt32
                // parses it.
                dbobj.dbManager.AddParameters(2, "@TestCatID", Convert.ToInt32(ddladdtestCategory.SelectedValue), ParameterDirection.Input);
                dbobj.dbManager.AddParameters(3, "@TestTypeNm", "temp", ParameterDirection.Input);
                dbobj.dbManager.AddParameters(4, "@TestTypeDescription", 0, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(5, "@Observation", 0, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(6, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.AddParameters(7, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.AddParameters(8, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
                DataSet dsTestType = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbTestTypeMaster");
                if (dsTestType.Tables.Count != 0)
                {
                    if (dsTestType.Tables[0].Rows.Count > 0)
                    {
                        ddladdtesttype.DataSource = dsTestType.Tables[0];
                        ddladdtesttype.DataTextField = "TestTypeNm";
                        ddladdtesttype.DataValueField = "TestTypeId";
                        ddladdtesttype.DataBind();
                        ddladdtesttype.Items.Insert(0, "Select");
                    }
                    else
                    {
                        ddladdtesttype.Items.Insert(0, "Select");
                    }
                }
                else
                {
                    ddladdtesttype.Items.Insert(0, "Select");
                }
            }
            finally
            {
                dbobj.dbManager.Dispose();
            }
        }
    }
    /// <summary>
    /// Same narrowing for the update popup: a real category choice reloads ddledittesttype with
    /// that category's test types through flag 12.
    /// </summary>
    protected void ddledittestcategory_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddledittestcategory.SelectedIndex > 0 && ddledittestcategory.SelectedValue != "Select")
        {
            ddledittesttype.Items.Clear();
            try
            {
                dbobj.dbManager.Open();
                dbobj.dbManager.CreateParameters(9);
                dbobj.dbManager.AddParameters(0, "@flag", 12, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(1, "@TestTypeId", 0, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(2, "@TestCatID", Convert.ToInt32(ddledittestcategory.SelectedValue), ParameterDirection.Input);
                dbobj.dbManager.AddParameters(3, "@TestTypeNm", "temp", ParameterDirection.Input);
                dbobj.dbManager.AddParameters(4, "@TestTypeDescription", 0, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(5, "@Observation", 0, ParameterDirection.Input);
                dbobj.dbManager.AddParameters(6, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.AddParameters(7, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.AddParameters(8, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
                DataSet dsTestType = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbTestTypeMaster");
                if (dsTestType.Tables.Count != 0)
                {
                    if (dsTestType.Tables[0].Rows.Count > 0)
                    {
                        ddledittesttype.DataSource = dsTestType.Tables[0];
                        ddledittesttype.DataTextField = "TestTypeNm";
                        ddledittesttype.DataValueField = "TestTypeId";
                        ddledittesttype.DataBind();
                        ddledittesttype.Items.Insert(0, "Select");
                    }
                    else
                    {
                        ddledittesttype.Items.Insert(0, "Select");
                    }
                }
                else
                {
                    ddledittesttype.Items.Insert(0, "Select");
                }
            }
            finally
            {
                dbobj.dbManager.Dispose();
            }
        }
    }
    /// <summary>
    /// Leaves this page for frmRVDetails.aspx. Because the path is relative, it resolves against
    /// this page's folder.
    /// </summary>
    protected void btn_AddGradePara_Click(object sender, EventArgs e)
    {
        Response.Redirect("frmRVDetails.aspx");
    }
    int newGradeid = 0;
    /// <summary>
    /// Saves one grade row per test type in Session["GradeTestType"]. Each uses flag 1, the
    /// specification in ViewState["SpecID"], and the code and description typed in the edit text
    /// boxes. Nothing is sent when there is no session list or it has no rows, or when SpecID is
    /// empty.
    /// </summary>
    private void fnEditGrade()
    {
        string strScript = string.Empty;
        string strMsg = string.Empty;
        int iTestTypeID = 0;
        if (Session["GradeTestType"] != null)
        {
            dttest = (DataTable)Session["GradeTestType"];
            if (dttest.Rows.Count > 0)
            {
                try
                {
                    // Each pass declares nine fresh parameters before its call. For example, three
                    // selected test types give three inserts, three audit records and up to three
                    // alerts.
                    for (int k = 0; k < dttest.Rows.Count; k++)
                    {
                        // The session table's columns are untyped strings, so the stored id is
                        // parsed back into an int here.
                        iTestTypeID = Convert.ToInt32(dttest.Rows[k]["TestTypeID"]);
                        if (Convert.ToString(ViewState["SpecID"]) != "")
                        {
                            dbobj.dbManager.Open();
                            dbobj.dbManager.CreateParameters(9);
                            dbobj.dbManager.AddParameters(0, "@flag", 1, ParameterDirection.Input);
                            dbobj.dbManager.AddParameters(1, "@GradeID", "0", ParameterDirection.Input);
                            dbobj.dbManager.AddParameters(2, "@SpecID", Convert.ToInt32(ViewState["SpecID"].ToString()), ParameterDirection.Input);
                            dbobj.dbManager.AddParameters(3, "@TestTypeID", iTestTypeID, ParameterDirection.Input);
                            dbobj.dbManager.AddParameters(4, "@GradeCode", txteditGrade.Text, ParameterDirection.Input);
                            dbobj.dbManager.AddParameters(5, "@GradeDescription", txteditGradeDescription.Text, ParameterDirection.Input);
                            dbobj.dbManager.AddParameters(6, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
                            dbobj.dbManager.AddParameters(7, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
                            dbobj.dbManager.AddParameters(8, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
                            dbobj.dbManager.ExecuteNonQuery(CommandType.StoredProcedure, "sp_tbGradeMaster");
                            if (dbobj.dbManager.Parameters[6].Value.ToString().Trim() == "1")
                            {
                                if (dbobj.dbManager.Parameters[7].Value.ToString().Trim() != "")
                                {
                                    newGradeid = Convert.ToInt32(dbobj.dbManager.Parameters[7].Value.ToString().Trim());
                                }
                                if (dbobj.dbManager.Parameters[8].Value.ToString().Trim() != "")
                                {
                                    stroperation = dbobj.dbManager.Parameters[8].Value.ToString().Trim();

                                }
                                clsFunction objFunction = new clsFunction();
                                DateTime now = DateTime.Now;
                                string strDate = now.ToString("MM/dd/yy HH:mm");
                                objFunction.Insert_AuditData(Convert.ToInt32(Session["UserId"]), strDate,
                                    Convert.ToInt32(clsFunction.eActionCategory.Grade),
                                    newGradeid, stroperation, Convert.ToInt32(clsFunction.eActionComment.NewGradeCreated), "Received");
                                // The grade grid is rebound after every successful insert, not
                                // once at the end of the loop.
                                BindGradeData("", sortOrder);
                                strScript = "Record Saved Successfully. ";
                                strMsg = "<script language=\"javascript\">" +
                                    "alert('" + strScript + "'); " + "</script>";
                                ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "UserMessage", strMsg, false);

                            }
                            else if (dbobj.dbManager.Parameters[6].Value.ToString().Trim() == "2")
                            {
                                // A duplicate hides the new-grade panel, and the loop continues
                                // with the next test type.
                                pnlNewGrade.Style.Add("display", "none");
                                strScript = "Grade Already Exist! ";
                                strMsg = "<script language=\"javascript\">" +
                               "alert('" + strScript + "');" + "</script>";
                                ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "UserMessage", strMsg, false);
                            }
                        }
                    }
                }
                finally
                {
                    dbobj.dbManager.Dispose();
                }
            }
        }
    }
    protected void btn_updateGrade_Click(object sender, EventArgs e)
    {
        fnEditGrade();
    }
    /// <summary>
    /// Header and footer rows have RowIndex -1 and are skipped. Each data row's chksetdefault
    /// checkbox is set to post back on change and is handled by chkcategory_CheckedChanged.
    /// </summary>
    protected void gridGradeCategory_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowIndex == -1)
            return;
        CheckBox ck = (CheckBox)e.Row.FindControl("chksetdefault");
        ck.AutoPostBack = true;
        ck.CheckedChanged += new EventHandler(chkcategory_CheckedChanged);
    }

    /// <summary>
    /// Unchecking a category removes every selected test type of that category from the session
    /// list and rebinds gridSelectedTestTypes. Checking changes nothing here, because dr stays
    /// null.
    /// </summary>
    protected void chkcategory_CheckedChanged(object sender, EventArgs e)
    {
        int iCategoryId = 0;
        DataTable dtTestTypeLst = new DataTable();
        CheckBox ck = (CheckBox)sender;                              
        // ck.Parent.Parent is taken as the GridViewRow, since the checkbox sits in a cell of that
        // row. Convert.ToInt16 throws OverflowException for ids above 32767.
        iCategoryId = Convert.ToInt16(gridGradeCategory.DataKeys[((GridViewRow)ck.Parent.Parent).RowIndex].Value);
        DataRow[] dr = null;
        
        if (Session["GradeTestType"] != null)
        {
            if (ck.Checked == false)
            {
                // The new table gets the same four columns in the same order as the session table,
                // so the ItemArray copy below can work by position.
                DataColumn Column = new DataColumn();
                Column.ColumnName = "TestTypeID";
                dtTestTypeLst.Columns.Add(Column);
                Column = new DataColumn();
                Column.ColumnName = "TestCatID";
                dtTestTypeLst.Columns.Add(Column);
                Column = new DataColumn();
                Column.ColumnName = "TestCatNm";
                dtTestTypeLst.Columns.Add(Column);
                Column = new DataColumn();
                Column.ColumnName = "TestTypeNm";
                dtTestTypeLst.Columns.Add(Column);
                dttest = (DataTable)Session["GradeTestType"];
                if (dttest.Rows.Count > 0)
                {
                    for (int k = 0; k < dttest.Rows.Count; k++)
                    {
                        // For example, unchecking category 4 gives the filter "TestCatID <>4",
                        // which returns the rows of every other category.
                        dr = dttest.Select("TestCatID <>" + iCategoryId);
                    }
                }               
            }
        }
        // dr stays null when the box was checked or the session list was missing or empty, and
        // then nothing changes. An empty array means every selected row belonged to that category.
        if (dr != null)
        {
            if (dr.Length > 0)
            {
                DataRow dataRow = null;
                for (int p = 0; p < dr.Length; p++)
                {
                    dataRow = dtTestTypeLst.NewRow();
                    dataRow["TestTypeID"] = dr[p].ItemArray[0].ToString();
                    dataRow["TestCatID"] = dr[p].ItemArray[1].ToString();
                    dataRow["TestCatNm"] = dr[p].ItemArray[2].ToString();
                    dataRow["TestTypeNm"] = dr[p].ItemArray[3].ToString();
                    dtTestTypeLst.Rows.Add(dataRow);
                }
            }
            // The session list is replaced by the filtered copy even when that copy has no rows,
            // and the grid is then hidden.
            Session["GradeTestType"] = dtTestTypeLst;
            if (dtTestTypeLst.Rows.Count > 0)
            {
                gridSelectedTestTypes.Visible = true;
                gridSelectedTestTypes.DataSource = dtTestTypeLst;
                gridSelectedTestTypes.DataBind();
                updatepnlGradeInfo.Update();
            }
            else
            {
                gridSelectedTestTypes.Visible = false;
            }
        }
    }
    protected void gridGradeCategory_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        GridViewRow gvr = ((Control)e.CommandSource).NamingContainer as GridViewRow;

        // A command raised from a row with index -1 is ignored before DataKeys is indexed.
        if (gvr.RowIndex == -1)
            return;
        int iCategoryID = 0;
        iCategoryID = int.Parse(gridGradeCategory.DataKeys[gvr.RowIndex].Value.ToString());
        try
        {
            dbobj.dbManager.Open();
            dbobj.dbManager.CreateParameters(9);
            dbobj.dbManager.AddParameters(0, "@flag", 18, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(1, "@GradeID", "0", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(2, "@SpecID", "0", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(3, "@TestTypeID", iCategoryID, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(4, "@GradeCode", txteditGrade.Text, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(5, "@GradeDescription", "", ParameterDirection.Input);
            dbobj.dbManager.AddParameters(6, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(7, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(8, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
            DataSet dsTestType = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbGradeMaster");
            if (dsTestType.Tables.Count != 0 && dsTestType.Tables[0].Rows.Count > 0)
            {
                gridGradeTesstType.DataSource = dsTestType;
                gridGradeTesstType.DataBind();
                gridGradeTesstType.Columns[2].Visible = false;
                updatepnlGradeInfo.Update();
            }
        }
        finally
        {
            dbobj.dbManager.Dispose();
        }
    }
    /// <summary>
    /// PreRender comes after the event handlers, so the grid is rebound from the session list after
    /// every change they made. The bound grid is then passed to GridDecorator.MergeRows. When the
    /// list is missing or empty, the grid's visibility stays as the handlers left it.
    /// </summary>
    protected void gridSelectedTestTypes_PreRender(object sender, EventArgs e)
    {
        if (Session["GradeTestType"] != null)
        {
            dttest = (DataTable)Session["GradeTestType"];
            if (dttest.Rows.Count > 0)
            {
                gridSelectedTestTypes.Visible = true;
                gridSelectedTestTypes.DataSource = dttest;
                gridSelectedTestTypes.DataBind();
                GridDecorator.MergeRows(gridSelectedTestTypes);
                updatepnlGradeInfo.Update();
            }
        }
    }
    /// <summary>
    /// Same wiring for the test-type grid: header and footer rows are skipped, and each row's
    /// chkbox posts back to chktesttype_CheckedChanged.
    /// </summary>
    protected void gridGradeTesstType_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowIndex == -1)
            return;
        CheckBox ck = (CheckBox)e.Row.FindControl("chkbox");
        ck.AutoPostBack = true;
        ck.CheckedChanged += new EventHandler(chktesttype_CheckedChanged);
    }

    /// <summary>
    /// Scratch reference used while adding the four columns to dttest. Afterwards it holds the last
    /// column created.
    /// </summary>
    DataColumn Column;
    /// <summary>
    /// Checking a test type appends it, with its category id and the two names shown in the row, to
    /// the session selection list. Unchecking removes every entry with that TestTypeID. The result
    /// is then bound to gridSelectedTestTypes, or the grid is hidden when the list is empty.
    /// </summary>
    protected void chktesttype_CheckedChanged(object sender, EventArgs e)
    {
        int CategoryID = 0;
        int iTestTypeID = 0;
        int i = 0;
        DataTable dtGradeTesttype = new DataTable();
        CheckBox ck = (CheckBox)sender;
        GridViewRow gvr = (GridViewRow)ck.Parent.Parent;
        // Data key values 0 and 1 are the test type id and the category id. Convert.ToInt16 limits
        // both to 32767.
        iTestTypeID = Convert.ToInt16(gridGradeTesstType.DataKeys[gvr.RowIndex].Values[0]);
        CategoryID = Convert.ToInt16(gridGradeTesstType.DataKeys[gvr.RowIndex].Values[1]);
        // dttest is a new, column-less table in each request, so its columns are built here before
        // any row is made.
        if (dttest.Columns.Count == 0)
        {
            Column = new DataColumn();
            Column.ColumnName = "TestTypeID";
            dttest.Columns.Add(Column);
            Column = new DataColumn();
            Column.ColumnName = "TestCatID";
            dttest.Columns.Add(Column);
            Column = new DataColumn();
            Column.ColumnName = "TestCatNm";
            dttest.Columns.Add(Column);
            Column = new DataColumn();
            Column.ColumnName = "TestTypeNm";
            dttest.Columns.Add(Column);
            if (ck.Checked == true)
            {
                DataRow row;
                if (Session["GradeTestType"] != null)
                {
                    // When a session list exists, it replaces the table just built, and the new
                    // row is made from that list's own columns.
                    dttest = (DataTable)Session["GradeTestType"];
                    row = dttest.NewRow();
                    // Int values put into untyped columns are stored as strings. For example, 12
                    // becomes "12".
                    row["TestTypeID"] = iTestTypeID;
                    row["TestCatID"] = CategoryID;
                    row["TestCatNm"] = ((LinkButton)gvr.FindControl("lbltestcategory")).Text;
                    row["TestTypeNm"] = ((LinkButton)gvr.FindControl("lbltestType")).Text;
                    dttest.Rows.Add(row);
                }
                else
                {
                    row = dttest.NewRow();
                    row["TestTypeID"] = iTestTypeID;
                    row["TestCatID"] = CategoryID;

                    row["TestCatNm"] = ((LinkButton)gvr.FindControl("lbltestcategory")).Text;
                    row["TestTypeNm"] = ((LinkButton)gvr.FindControl("lbltestType")).Text;
                    dttest.Rows.Add(row);
                }
                // Writing the table back keeps the selection for PreRender, fnEditGrade and later
                // postbacks.
                Session["GradeTestType"] = dttest;

            }
            else if (Session["GradeTestType"] != null)
            {
                dttest = (DataTable)Session["GradeTestType"];
                if (dttest.Rows.Count > 0)
                {
                    for (i = 0; i < dttest.Rows.Count; i++)
                    {
                        // The comparison is done on strings because the column holds text, so "12"
                        // matches id 12.
                        if (Convert.ToString(dttest.Rows[i]["TestTypeID"]) == iTestTypeID.ToString())
                        {
                            dttest.Rows.RemoveAt(i);
                            // Stepping back keeps the row that moved into index i after RemoveAt
                            // from being skipped.
                            i--;
                            dttest.AcceptChanges();
                            Session["GradeTestType"] = dttest;
                        }
                    }
                }
            }
            // An empty result hides the grid instead of binding zero rows to it.
            if (dttest.Rows.Count > 0)
            {
                gridSelectedTestTypes.Visible = true;
                gridSelectedTestTypes.DataSource = dttest;
                gridSelectedTestTypes.DataBind();
                updatepnlGradeInfo.Update();
            }
            else
            {
                gridSelectedTestTypes.Visible = false;
            }

        }
    }
    #endregion
}
