using System.Linq;
using System.Threading.Tasks;
using Xunit;

public class MenuItemPageTests
{
    const string Ids = "productLevelId=3&groupId=4&deptId=5";

    [Fact]
    public async Task AddFormShowsNextIdProductsAndLabels()
    {
        Site.Reset();
        var form = await Form.Open("page=add&" + Ids);

        Assert.Equal("1", form.Value("txtMenuItemID"));
        Assert.Equal(new[] { ("0", "เลือกสินค้า", false), ("1", "P001 ข้าวผัด", false), ("2", "P002 Green Tea", false) },
            form.Options("ddListProducts"));
        Assert.Equal("0", form.Inner("lbProductPrice"));
        Assert.Equal("0", form.Value("txtItemOrder"));
        Assert.Equal("เพิ่มรายการเมนู", form.Inner("Label1"));
        Assert.Equal("ชื่อ 2", form.Inner("Label11"));
        Assert.Equal("บันทึก", form.Value("btnSubmit"));
        Assert.Equal("ยกเลิก", form.Value("btnCancel"));
        Assert.Contains("<tr id=\"trShowPic\" style=\"display:none;\">", form.Html);
        Assert.Contains("<tr id=\"trShowPicName\" style=\"display:none;\">", form.Html);
        Assert.Equal("<a href='listMenuItem.aspx?" + Ids + "'><< กลับไปหน้ารายการเมนู</a>", form.Inner("previousPage"));

        Site.Reset("41,1,null");
        form = await Form.Open("page=add&" + Ids);
        Assert.Equal("42", form.Value("txtMenuItemID"));
    }

    [Fact]
    public async Task EditFormShowsStoredItemWithOrWithoutPicture()
    {
        Site.Reset("7,1,my pic.png", "8,2,null");
        var form = await Form.Open("page=edit&id=7&" + Ids);

        Assert.Equal("7", form.Value("txtMenuItemID"));
        Assert.Equal("1", form.Value("ddListProducts"));
        Assert.Equal("1,234.50", form.Inner("lbProductPrice"));
        Assert.Equal(new[] { "Name0", "Desc0", "Long0", "Name1", "Desc1", "Long1", "Name2", "Desc2", "Long2", "9" },
            new[] { "txtNameDefault", "txtShortDescDefault", "txtLongDescDefault", "txtName1", "txtShortDesc1",
                "txtLongDesc1", "txtName2", "txtShortDesc2", "txtLongDesc2", "txtItemOrder" }.Select(form.Value));
        Assert.Contains("<img src='../Resources/Shop/MenuImage/my_pic.png'", form.Inner("picture1"));
        Assert.StartsWith("my pic.png&nbsp;<a href='addMenuItem.aspx?page=edit&" + Ids + "&id=7&clearpic=1'>", form.Inner("showImageName"));

        form = await Form.Open("page=edit&id=8&" + Ids);
        Assert.Equal("2", form.Value("ddListProducts"));
        Assert.Equal("0", form.Inner("lbProductPrice"));
        Assert.Contains("<tr id=\"trShowPic\" style=\"display:none;\">", form.Html);
        Assert.Equal("ไม่มีรูปภาพ", form.Inner("showImageName"));
    }
}
