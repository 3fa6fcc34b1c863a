<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="frmGradeMaster.aspx.cs" Inherits="MasterForms_frmGradeMaster" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Grade Master</title>
    <style type="text/css">
        .popup { position: fixed; top: 5%; left: 10%; width: 80%; max-height: 90%; overflow: auto; background: #fff; border: 2px solid #444; padding: 10px; }
        .form { border: 1px solid #888; padding: 10px; margin: 10px 0; }
    </style>
    <script type="text/javascript">
        function showPanel(id) { document.getElementById(id).style.display = 'block'; }
        function hidePanel(id) { document.getElementById(id).style.display = 'none'; }
        // Ticks the header box when every row box of its grid is ticked.
        function ChildClick(checkBox, headerId) {
            var header = document.getElementById(headerId);
            var boxes = header.form.querySelectorAll('#gdvGrades td input[type=checkbox]');
            header.checked = Array.prototype.every.call(boxes, function (box) { return box.checked; });
        }
        function CheckAll(header) {
            var boxes = header.form.querySelectorAll('#gdvGrades td input[type=checkbox]');
            Array.prototype.forEach.call(boxes, function (box) { box.checked = header.checked; });
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <h2>Grade Master</h2>
    <input type="button" value="Add Grade" onclick="showPanel('pnlNewGrade')" />

    <asp:Panel ID="pnlNewGrade" runat="server" CssClass="form" style="display:none">
        <asp:UpdatePanel ID="upNewGrade" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                Specification <asp:DropDownList ID="ddladdSpec" runat="server" />
                Test category <asp:DropDownList ID="ddladdtestCategory" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddladdtestCategory_SelectedIndexChanged" />
                Test type <asp:DropDownList ID="ddladdtesttype" runat="server" />
            </ContentTemplate>
        </asp:UpdatePanel>
        Grade code <asp:TextBox ID="txtGradeCode" runat="server" />
        Description <asp:TextBox ID="txtGradeDesc" runat="server" />
        <asp:Button ID="btnSaveGrade" runat="server" Text="Save" OnClick="btnSaveGrade_Click" />
        <input type="button" id="btnCancel" runat="server" value="Cancel" onclick="hidePanel('pnlNewGrade')" />
    </asp:Panel>

    <asp:UpdatePanel ID="upGradeMaster" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            Specification <asp:DropDownList ID="ddlSpecification" runat="server" />
            <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
            <asp:Button ID="btnDeleteGrade" runat="server" Text="Delete" OnClick="btnDeleteGrade_Click" />
            <br />
            <asp:Label ID="lblMsg" runat="server" Text="No Record Found." Visible="false" />
            <asp:GridView ID="gdvGrades" runat="server" AutoGenerateColumns="false" DataKeyNames="GradeID,SpecID"
                AllowPaging="true" PageSize="10" AllowSorting="true"
                OnPageIndexChanging="gdvGrades_PageIndexChanging" OnRowCommand="gdvGrades_RowCommand"
                OnSorting="gdvGrades_Sorting" OnRowCreated="gdvGrades_RowCreated">
                <Columns>
                    <asp:TemplateField>
                        <HeaderTemplate><asp:CheckBox ID="ChkAll" runat="server" onclick="CheckAll(this);" /></HeaderTemplate>
                        <ItemTemplate><asp:CheckBox ID="Chk" runat="server" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Grade Code" SortExpression="GradeCode">
                        <ItemTemplate>
                            <asp:LinkButton ID="lnkbtnGradeName" runat="server" Text='<%# Eval("GradeCode") %>'
                                CommandName="View" CommandArgument='<%# Eval("GradeID") %>' />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="GradeDescription" HeaderText="Description" SortExpression="GradeDescription" />
                    <asp:BoundField DataField="SpecNm" HeaderText="Specification" SortExpression="SpecNm" />
                    <asp:BoundField DataField="TestCatNm" HeaderText="Test Category" SortExpression="TestCatNm" />
                    <asp:BoundField DataField="TestTypeNm" HeaderText="Test Type" SortExpression="TestTypeNm" />
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>

    <asp:Panel ID="pnlUGrade" runat="server" CssClass="popup" style="display:none">
        <input type="button" id="btnUpdateCancel" runat="server" value="Close" onclick="hidePanel('pnlUGrade')" />
        <asp:UpdatePanel ID="upUpdateGrade" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <%-- The update form keeps no view state of its own, so a hide after one update does
                     not hide it in the next View; its fields keep theirs. --%>
                <asp:Panel ID="pnlUpdateGrade" runat="server" CssClass="form" ViewStateMode="Disabled">
                    <asp:PlaceHolder ID="phUpdateGrade" runat="server" ViewStateMode="Enabled">
                        <h3>Update grade</h3>
                        Specification <asp:DropDownList ID="ddleditspec" runat="server" />
                        Test category <asp:DropDownList ID="ddledittestcategory" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddledittestcategory_SelectedIndexChanged" />
                        Test type <asp:DropDownList ID="ddledittesttype" runat="server" />
                        Grade code <asp:TextBox ID="txtUpdateGradeCode" runat="server" />
                        Description <asp:TextBox ID="txtUpdateGradeDesc" runat="server" />
                        <asp:Button ID="btnUpdateGrade" runat="server" Text="Update" OnClick="btnUpdateGrade_Click" />
                    </asp:PlaceHolder>
                </asp:Panel>
            </ContentTemplate>
            <Triggers><asp:PostBackTrigger ControlID="btnUpdateGrade" /></Triggers>
        </asp:UpdatePanel>
        <asp:UpdatePanel ID="upGradeInfo" runat="server" UpdateMode="Conditional" ChildrenAsTriggers="false">
            <ContentTemplate>
                <asp:UpdatePanel ID="updatepnlGradeInfo" runat="server" UpdateMode="Conditional">
                    <ContentTemplate>
                        <div class="form">
                            <h3>Test types of the grade</h3>
                            Grade code <asp:TextBox ID="txteditGrade" runat="server" />
                            Description <asp:TextBox ID="txteditGradeDescription" runat="server" />
                            <asp:GridView ID="gridGradeCategory" runat="server" AutoGenerateColumns="false" DataKeyNames="TestCatId"
                                OnRowDataBound="gridGradeCategory_RowDataBound" OnRowCommand="gridGradeCategory_RowCommand">
                                <Columns>
                                    <asp:TemplateField>
                                        <ItemTemplate><asp:CheckBox ID="chksetdefault" runat="server" Checked="true" AutoPostBack="true" OnCheckedChanged="chkcategory_CheckedChanged" /></ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:TemplateField HeaderText="Test Category">
                                        <ItemTemplate><asp:LinkButton ID="lnkbtnCategory" runat="server" Text='<%# Eval("TestCatNm") %>' CommandName="TestTypes" /></ItemTemplate>
                                    </asp:TemplateField>
                                </Columns>
                            </asp:GridView>
                            <asp:GridView ID="gridGradeTesstType" runat="server" AutoGenerateColumns="false" DataKeyNames="TestTypeID,TestCatID"
                                OnRowDataBound="gridGradeTesstType_RowDataBound">
                                <Columns>
                                    <asp:TemplateField>
                                        <ItemTemplate><asp:CheckBox ID="chkbox" runat="server" AutoPostBack="true" OnCheckedChanged="chktesttype_CheckedChanged" /></ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:TemplateField HeaderText="Test Category">
                                        <ItemTemplate><asp:LinkButton ID="lbltestcategory" runat="server" Text='<%# Eval("TestCatNm") %>' /></ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:BoundField DataField="TestCatID" HeaderText="Category Id" />
                                    <asp:TemplateField HeaderText="Test Type">
                                        <ItemTemplate><asp:LinkButton ID="lbltestType" runat="server" Text='<%# Eval("TestTypeNm") %>' /></ItemTemplate>
                                    </asp:TemplateField>
                                </Columns>
                            </asp:GridView>
                            <asp:GridView ID="gridSelectedTestTypes" runat="server" AutoGenerateColumns="false" OnPreRender="gridSelectedTestTypes_PreRender">
                                <Columns>
                                    <asp:BoundField DataField="TestCatNm" HeaderText="Test Category" />
                                    <asp:BoundField DataField="TestTypeNm" HeaderText="Selected Test Type" />
                                </Columns>
                            </asp:GridView>
                            <asp:Button ID="btn_updateGrade" runat="server" Text="Save Grade" OnClick="btn_updateGrade_Click" />
                            <asp:Button ID="btn_AddGradePara" runat="server" Text="Add Grade Parameters" OnClick="btn_AddGradePara_Click" />
                        </div>
                    </ContentTemplate>
                    <Triggers>
                        <asp:PostBackTrigger ControlID="btn_updateGrade" />
                        <asp:PostBackTrigger ControlID="btn_AddGradePara" />
                    </Triggers>
                </asp:UpdatePanel>
            </ContentTemplate>
        </asp:UpdatePanel>
    </asp:Panel>
    <cc1:ModalPopupExtender ID="mdlPopupUpdateGrade" runat="server" PopupControlID="pnlUGrade" />
</form>
</body>
</html>
