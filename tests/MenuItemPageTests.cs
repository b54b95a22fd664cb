/*
 * End-to-end tests of addMenuItem.aspx, driven over HTTP with Form and checked in the database
 * through Site. Each test starts with Site.Reset to set known products, prices and menu items.
 * They rely on the tests of this class running one at a time, as xUnit does within a class. The
 * tests cover the add and edit forms, product choice postbacks, saving new and changed items, and
 * uploading, keeping and clearing a picture.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xunit;

public class MenuItemPageTests
{
    /// <summary>
    /// The 3, 4 and 5 match the ProductLevelID, MenuGroupID and MenuDeptID that Site.Reset stores,
    /// and that a saved item is expected to carry.
    /// </summary>
    const string Ids = "productLevelId=3&groupId=4&deptId=5";

    /// <summary>
    /// The order matches the columns MenuName_0, MenuDesc_0, MenuLongDesc_0 through MenuLongDesc_2,
    /// and the stored texts Name0 to Long2.
    /// </summary>
    static readonly string[] Boxes = { "txtNameDefault", "txtShortDescDefault", "txtLongDescDefault", "txtName1",
        "txtShortDesc1", "txtLongDesc1", "txtName2", "txtShortDesc2", "txtLongDesc2" };

    [Fact]
    public async Task AddFormShowsNextIdProductsAndLabels()
    {
        Site.Reset();
        var form = await Form.Open("page=add&" + Ids);

        // With no menu items the highest id is 0, so the next one offered is 1.
        Assert.Equal("1", form.Value("txtMenuItemID"));
        // Option 0 is the placeholder. Each product shows as its code, a space and its name, and
        // no option is selected.
        Assert.Equal(new[] { ("0", "เลือกสินค้า", false), ("1", "P001 ข้าวผัด", false), ("2", "P002 Green Tea", false) },
            form.Options("ddListProducts"));
        Assert.Equal("0", form.Inner("lbProductPrice"));
        Assert.Equal("0", form.Value("txtItemOrder"));
        Assert.Equal("เพิ่มรายการเมนู", form.Inner("Label1"));
        Assert.Equal("ชื่อ 2", form.Inner("Label11"));
        Assert.Equal("บันทึก", form.Value("btnSubmit"));
        Assert.Equal("ยกเลิก", form.Value("btnCancel"));
        // With no picture, both picture rows are hidden.
        Assert.Contains("<tr id=\"trShowPic\" style=\"display:none;\">", form.Html);
        Assert.Contains("<tr id=\"trShowPicName\" style=\"display:none;\">", form.Html);
        Assert.Equal("<a href='listMenuItem.aspx?" + Ids + "'><< กลับไปหน้ารายการเมนู</a>", form.Inner("previousPage"));

        // With item 41 stored, the offered id is 41 + 1 = 42.
        Site.Reset("41,1,null");
        form = await Form.Open("page=add&" + Ids);
        Assert.Equal("42", form.Value("txtMenuItemID"));
    }

    [Fact]
    public async Task EditFormShowsStoredItemWithOrWithoutPicture()
    {
        // Item 7 has product 1 and a picture whose name holds an apostrophe and a space. Item 8
        // has product 2 and no picture.
        Site.Reset("7,1,chef's pic.png", "8,2,null");
        var form = await Form.Open("page=edit&id=7&" + Ids);

        Assert.Equal("7", form.Value("txtMenuItemID"));
        Assert.Equal("1", form.Value("ddListProducts"));
        // The 1234.50 stored for product 1 shows with a thousands separator and two decimals.
        Assert.Equal("1,234.50", form.Inner("lbProductPrice"));
        Assert.Equal(new[] { "Name0", "Desc0", "Long0", "Name1", "Desc1", "Long1", "Name2", "Desc2", "Long2", "9" },
            Boxes.Append("txtItemOrder").Select(form.Value));
        // The space in the file name becomes an underscore in the image path, while the apostrophe
        // stays HTML-encoded as &#39;.
        Assert.Contains("<img src='../Resources/Shop/MenuImage/chef&#39;s_pic.png'", form.Inner("picture1"));
        Assert.StartsWith("chef&#39;s pic.png&nbsp;<a href='addMenuItem.aspx?page=edit&" + Ids + "&id=7&clearpic=1'>", form.Inner("showImageName"));

        form = await Form.Open("page=edit&id=8&" + Ids);
        Assert.Equal("2", form.Value("ddListProducts"));
        // Product 2 has no price row, so the price shows 0.
        Assert.Equal("0", form.Inner("lbProductPrice"));
        Assert.Contains("<tr id=\"trShowPic\" style=\"display:none;\">", form.Html);
        Assert.Equal("ไม่มีรูปภาพ", form.Inner("showImageName"));
    }

    /// <summary>
    /// Setting __EVENTTARGET to the drop-down makes the post act as the postback a browser sends
    /// when the choice changes.
    /// </summary>
    static Dictionary<string, string> Choose(string productId) =>
        new Dictionary<string, string> { ["ddListProducts"] = productId, ["__EVENTTARGET"] = "ddListProducts" };

    /// <summary>
    /// Gives the status code of the picture URL and item 1's MenuImageLink, with NULL shown as
    /// "null". For example "200 new_pic.png", or "404 null" when neither the file nor a link
    /// exists.
    /// </summary>
    static async Task<string> Picture(string name) =>
        (int)(await Site.Http.GetAsync("Resources/Shop/MenuImage/" + name)).StatusCode + " " +
        Site.Sql("SELECT IFNULL(MenuImageLink, 'null') FROM menuitem WHERE MenuItemID = 1");

    [Fact]
    public async Task ChoosingAProductShowsItsPriceAndName()
    {
        Site.Reset();
        var form = await Form.Open("page=add&" + Ids);

        await form.Post(Choose("1"));
        Assert.Equal("1,234.50", form.Inner("lbProductPrice"));
        Assert.Equal("ข้าวผัด", form.Value("txtNameDefault"));

        await form.Post(Choose("2"));
        Assert.Equal("0", form.Inner("lbProductPrice"));
        Assert.Equal("Green Tea", form.Value("txtNameDefault"));

        // Choosing the placeholder still answers 200 and keeps 0 selected.
        await form.Post(Choose("0"));
        Assert.Equal(HttpStatusCode.OK, form.Response.StatusCode);
        Assert.Equal("0", form.Value("ddListProducts"));
    }

    [Fact]
    public async Task SavingANewItemStoresItAndOnlyAnImage()
    {
        Site.Reset();
        var form = await Form.Open("page=add&" + Ids);
        await form.Post(Choose("2"));
        // Each box gets its own name plus a Thai word, so the stored row shows which box went to
        // which column.
        var changes = Boxes.ToDictionary(b => b, b => b + " ไทย");
        changes["txtItemOrder"] = "6";
        changes["btnSubmit"] = "บันทึก";
        await form.Post(changes, "new pic.png", new byte[] { 1, 2, 3 });

        Assert.Equal(HttpStatusCode.Found, form.Response.StatusCode);
        Assert.EndsWith("listMenuItem.aspx?" + Ids, form.Response.Headers.Location.ToString());
        // The expected string is "1|2|3|4|5|6|txtNameDefault ไทย|..." built as follows. The 1
        // comes from the empty table and the 2 from the chosen product. The 3, 4 and 5 come from
        // Ids and the 6 from txtItemOrder. The UpdateDate filter picks the row just saved.
        Assert.Equal("1|2|3|4|5|6|" + string.Join("|", Boxes.Select(b => b + " ไทย")), Site.Sql("SELECT CONCAT_WS('|', " +
            "MenuItemID, ProductID, ProductLevelID, MenuGroupID, MenuDeptID, MenuItemOrdering, MenuName_0, MenuDesc_0, MenuLongDesc_0, " +
            "MenuName_1, MenuDesc_1, MenuLongDesc_1, MenuName_2, MenuDesc_2, MenuLongDesc_2) FROM menuitem WHERE UpdateDate > NOW() - INTERVAL 1 MINUTE"));
        Assert.Equal("200 new_pic.png", await Picture("new_pic.png"));

        Site.Reset();
        form = await Form.Open("page=add&" + Ids);
        // A .txt upload is neither served nor linked to the item.
        await form.Post(new Dictionary<string, string> { ["btnSubmit"] = "บันทึก" }, "notes.txt", new byte[] { 1 });
        Assert.Equal("404 null", await Picture("notes.txt"));
    }

    [Fact]
    public async Task SavingChangesKeepsReplacesOrClearsThePicture()
    {
        // Only txtName2 changes, which lands in MenuName_2.
        var submit = new Dictionary<string, string> { ["btnSubmit"] = "บันทึก", ["txtName2"] = "changed" };
        Site.Reset("1,1,chef's.png");
        var form = await Form.Open("page=edit&id=1&" + Ids);
        // Posting with no file keeps the stored picture name.
        await form.Post(submit);
        Assert.Equal(HttpStatusCode.Found, form.Response.StatusCode);
        Assert.Equal("changed chef's.png", Site.Sql("SELECT CONCAT(MenuName_2, ' ', MenuImageLink) FROM menuitem"));

        form = await Form.Open("page=edit&id=1&" + Ids);
        // A new file replaces the stored link.
        await form.Post(submit, "replaced.png", new byte[] { 1 });
        Assert.Equal("200 replaced.png", await Picture("replaced.png"));

        // With clearpic=1 the link becomes NULL, while the file stays reachable with 200.
        form = await Form.Open("page=edit&id=1&clearpic=1&" + Ids);
        await form.Post(submit);
        Assert.Equal("200 null", await Picture("replaced.png"));
    }
}
