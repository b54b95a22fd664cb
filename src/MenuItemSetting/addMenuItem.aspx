<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="addMenuItem.aspx.cs" Inherits="MenuItemSetting_addMenuItem" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Menu Item</title>
</head>
<body>
    <form id="frmAddMenuItem" runat="server" enctype="multipart/form-data">
        <h2><asp:Label ID="Label1" runat="server" /></h2>
        <table>
            <tr><td><asp:Label ID="Label2" runat="server" /></td><td><asp:TextBox ID="txtMenuItemID" runat="server" ReadOnly="true" /></td></tr>
            <tr><td><asp:Label ID="Label3" runat="server" /></td><td><asp:DropDownList ID="ddListProducts" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddListProducts_SelectedIndexChanged" /></td></tr>
            <tr><td><asp:Label ID="Label4" runat="server" /></td><td><asp:Label ID="lbProductPrice" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label5" runat="server" /></td><td><asp:TextBox ID="txtNameDefault" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label6" runat="server" /></td><td><asp:TextBox ID="txtShortDescDefault" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label7" runat="server" /></td><td><asp:TextBox ID="txtLongDescDefault" runat="server" TextMode="MultiLine" /></td></tr>
            <tr><td><asp:Label ID="Label8" runat="server" /></td><td><asp:TextBox ID="txtName1" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label9" runat="server" /></td><td><asp:TextBox ID="txtShortDesc1" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label10" runat="server" /></td><td><asp:TextBox ID="txtLongDesc1" runat="server" TextMode="MultiLine" /><div id="picture2" runat="server"></div></td></tr>
            <tr><td><asp:Label ID="Label11" runat="server" /></td><td><asp:TextBox ID="txtName2" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label12" runat="server" /></td><td><asp:TextBox ID="txtShortDesc2" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label13" runat="server" /></td><td><asp:TextBox ID="txtLongDesc2" runat="server" TextMode="MultiLine" /></td></tr>
            <tr id="trShowPic" runat="server"><td></td><td><div id="picture1" runat="server"></div></td></tr>
            <tr id="trShowPicName" runat="server"><td></td><td><div id="showImageName" runat="server"></div></td></tr>
            <tr><td><asp:Label ID="Label14" runat="server" /></td><td><asp:FileUpload ID="txtImageLink1" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label15" runat="server" /></td><td><asp:TextBox ID="txtItemOrder" runat="server" /></td></tr>
            <tr><td></td><td><asp:Button ID="btnSubmit" runat="server" OnClick="btnSubmit_Click" /> <input type="reset" id="btnCancel" runat="server" /></td></tr>
        </table>
        <div id="previousPage" runat="server"></div>
    </form>
</body>
</html>
