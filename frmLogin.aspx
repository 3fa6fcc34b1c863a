<%-- Stand-in for the sign-in page of the larger program: it checks nothing, stores the user id and
     role that are entered in the session, and goes to the Grade Master page. --%>
<%@ Page Language="C#" %>
<script runat="server">
    protected void btnLogin_Click(object sender, EventArgs e)
    {
        Session["UserId"] = txtUserId.Text;
        Session["UserRole"] = txtUserRole.Text;
        Response.Redirect("~/MasterForms/frmGradeMaster.aspx");
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Sign in</title></head>
<body>
    <form id="form1" runat="server">
        User id: <asp:TextBox ID="txtUserId" runat="server" Text="1" />
        Role: <asp:TextBox ID="txtUserRole" runat="server" Text="Admin" />
        <asp:Button ID="btnLogin" runat="server" Text="Sign in" OnClick="btnLogin_Click" />
    </form>
</body>
</html>
