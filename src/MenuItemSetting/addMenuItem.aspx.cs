/*
 * Page that adds a new menu item or edits an existing one. On every request Page_Load opens the
 * database connection and fills the localized labels, which ASP.NET runs before the dropdown and
 * submit handlers that use that connection. On the first GET it reads the mode (page=add or
 * page=edit) and the level, group and dept filters from the query string, then fills each form
 * control. In edit mode each helper fetches the item again by id. Submit saves an optional
 * uploaded image, builds one model from the form, inserts or updates it, and redirects to the list
 * with the same filters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using POSMySQL.POSControl;
using MySql.Data.MySqlClient;
using ClsModel;
using ClsService;

public partial class MenuItemSetting_addMenuItem : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    CDBUtil db = new CDBUtil();
    /// <summary>
    /// Holds an unopened connection until connectDB replaces it with the one from
    /// EstablishConnection; the service calls in this class all take this field.
    /// </summary>
    MySqlConnection conn = new MySqlConnection();
    MenuItemService menuItemService = new MenuItemService();
    MenuDeptService menuDeptService = new MenuDeptService();
    MenuGroupService menuGroupService = new MenuGroupService();
    ProductLevelService productLevelService = new ProductLevelService();
    ProductsService productService = new ProductsService();
    ProductPriceService priceService = new ProductPriceService();
    ClsMenuItemModel menuItemModel = new ClsMenuItemModel();
    ClsMenuDeptModel menuDeptModel = new ClsMenuDeptModel();
    ClsMenuGroupModel menuGroupModel = new ClsMenuGroupModel();
    ClsProductLevelModel productLevelModel = new ClsProductLevelModel();
    /// <summary>
    /// Empty until Page_Load sets it; createShowPicture builds image URLs from it and
    /// btnSubmit_Click builds the physical upload folder from it.
    /// </summary>
    private string FolderName = "";
    /// <summary>
    /// Filled by callLanguageXml from entry 13 of the language list and used as the caption of the
    /// back link built in Page_Load.
    /// </summary>
    private string txtPrevPage = "";
    /// <summary>
    /// Filled by callLanguageXml from entry 14; createShowPicture shows this text in place of the
    /// image name when no picture is shown.
    /// </summary>
    private string txtShowPicName = "";

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return ((System.Web.Profile.DefaultProfile)this.Context.Profile); }
    }

    protected ASP.GlobalParam ApplicationInstance
    {
        get { return ((ASP.GlobalParam)this.Context.ApplicationInstance); }
    }

    /// <summary>
    /// Establish the database connection from the configured server and database name.
    /// </summary> 
	protected void connectDB()
    {
        string serverName = "";
        string DBName = "";
        // AppSettings returns null for a missing key, so calling ToString here throws
        // NullReferenceException if DBServer or DBName is not configured.
        serverName = ConfigurationManager.AppSettings["DBServer"].ToString();
        DBName = ConfigurationManager.AppSettings["DBName"].ToString();
        this.conn = db.EstablishConnection(serverName, DBName);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Defaults the language to 2 when the session has none, so the block below runs on every
        // request.
        if (Session["LangID"] == null)
        {
            Session["LangID"] = 2;
        }
        this.FolderName = "Resources/Shop/MenuImage";

        if (Session["LangID"] != null)
        {
            int langid = Convert.ToInt32(Session["LangID"]);

            // Connects on postbacks too, because the dropdown and submit handlers read and write
            // through conn without reconnecting.
            this.connectDB();
            //get language configure to show from xml file
            this.callLanguageXml();

            // The form is filled only on the first request; on postbacks the controls keep what
            // the user typed.
            if (!this.Page.IsPostBack)
            {
                string page = "";
                int id = 0;
                int groupId = 0;
                int deptId = 0;
                int productLevelId = 0;
                string price = "0";

                if (Request.QueryString.Get("page") != null)
                {
                    page = Request.QueryString.Get("page");
                }

                // The id is read only in edit mode and stays 0 in add mode.
                if (page == "edit")
                {
                    id = Convert.ToInt32(Request.QueryString.Get("id"));
                }

                // A missing filter stays 0, and a non-numeric value makes Convert.ToInt32 throw
                // FormatException.
                if (Request.QueryString.Get("groupId") != null)
                {
                    groupId = Convert.ToInt32(Request.QueryString.Get("groupId"));
                }
                if (Request.QueryString.Get("deptId") != null)
                {
                    deptId = Convert.ToInt32(Request.QueryString.Get("deptId"));
                }
                if (Request.QueryString.Get("productLevelId") != null)
                {
                    productLevelId = Convert.ToInt32(Request.QueryString.Get("productLevelId"));
                }

                // createDDListProducts must run before the edit branch below, which reads the
                // selected product from the dropdown it fills.
                this.createTxtMenuItemID(page, id);
                this.createDDListProducts(page, id, langid);
                this.createTxtNameDefault(page, id);
                this.createTxtShortDescDefault(page, id);
                this.createTxtLongDescDefault(page, id);
                this.createTxtName1(page, id);
                this.createTxtShortDesc1(page, id);
                this.createTxtLongDesc1(page, id);
                this.createTxtName2(page, id);
                this.createTxtShortDesc2(page, id);
                this.createTxtLongDesc2(page, id);
                this.createTxtMenuItemOrder(page, id);

                if (page == "edit")
                {
                    List<ClsProductPriceModel> priceModel = new List<ClsProductPriceModel>();
                    int selectedProductId = 0;

                    // In edit mode the price shown is the first price row of the item's product;
                    // for example 1234.5 formats as "1,234.50", and with no row it stays "0".
                    selectedProductId = Convert.ToInt32(ddListProducts.SelectedValue);
                    priceModel = priceService.getProductPriceByProductID(db, conn, selectedProductId);
                    if (priceModel.Count > 0)
                    {
                        price = String.Format("{0:#,##0.00}", priceModel[0].ProductPrice);
                    }
                    this.createShowPicture(page, id);
                }
                else
                {
                    // A new item has no picture yet, so both picture rows are hidden.
                    trShowPic.Style.Add("display", "none");
                    trShowPicName.Style.Add("display", "none");
                }

                lbProductPrice.Text = price;
                // The back link carries the same level, group and dept filters so the list reopens
                // on the same selection.
                previousPage.InnerHtml = "<a href='listMenuItem.aspx?productLevelId=" + productLevelId + "&groupId=" + groupId + "&deptId=" + deptId + "'><< " + this.txtPrevPage + "</a>";
            }
        }
    }

    /// <summary>
    /// In add mode this shows the next id as the highest existing id plus one, so a maximum of 57
    /// gives 58. In edit mode it shows the existing id. Any other mode leaves 0. Either query must
    /// return at least one row, or indexing [0] throws ArgumentOutOfRangeException.
    /// </summary>
    protected void createTxtMenuItemID(string page, int id)
    {
        List<ClsMenuItemModel> menuItemModel = new List<ClsMenuItemModel>();
        int maxId = 0;

        if (page == "add")
        {
            menuItemModel = menuItemService.getMaxMenuItemID(db, conn);
            maxId = menuItemModel[0].MenuItemID + 1;
        }
        else if (page == "edit")
        {
            menuItemModel = menuItemService.getMenuItemByID(db, conn, id);
            maxId = menuItemModel[0].MenuItemID;
        }
        this.txtMenuItemID.Text = maxId.ToString();
    }

    /// <summary>
    /// Lists products as "code name" entries whose values are their ProductIDs, puts a prompt at
    /// the top and, in edit mode, selects the item's product.
    /// </summary>
    protected void createDDListProducts(string page, int id, int lang)
    {
        List<ClsMenuItemModel> menuItemModel = new List<ClsMenuItemModel>();
        List<ClsProductsModel> productModel = new List<ClsProductsModel>();
        string txtShow = "";
        string selectProduct = "Select Product";

        if (lang == 2) //Thai
        {
            selectProduct = "เลือกสินค้า";
        }

        // Loads the product list that the service returns for -1 to fill the dropdown.
        productModel = productService.getProductsByID(db, conn, -1);

        for (int i = 0; i < productModel.Count; i++)
        {
            txtShow = productModel[i].ProductCode + " " + productModel[i].ProductName;
            // Inserting at index i in order appends, so item i matches productModel[i].
            ddListProducts.Items.Insert(i, txtShow);
            ddListProducts.Items[i].Value = productModel[i].ProductID.ToString();
        }
        // The prompt is inserted after the loop, which shifts every product down one place; its
        // value "0" is what ddListProducts_SelectedIndexChanged treats as no product.
        ddListProducts.Items.Insert(0, selectProduct);
        ddListProducts.Items[0].Value = "0";

        if (page == "edit")
        {
            menuItemModel = menuItemService.getMenuItemByID(db, conn, id);
            ddListProducts.SelectedValue = menuItemModel[0].ProductID.ToString();
        }
    }

    /// <summary>
    /// One of a series of helpers that each query the item separately in edit mode and leave their
    /// box empty in add mode. The _0 fields feed the Default boxes, and the _1 and _2 fields feed
    /// the boxes numbered 1 and 2.
    /// </summary>
    protected void createTxtNameDefault(string page, int id)
    {
        List<ClsMenuItemModel> menuItemModel = new List<ClsMenuItemModel>();

        if (page == "edit")
        {
            menuItemModel = menuItemService.getMenuItemByID(db, conn, id);
            txtNameDefault.Text = menuItemModel[0].MenuName_0;
        }
    }

    protected void createTxtShortDescDefault(string page, int id)
    {
        List<ClsMenuItemModel> menuItemModel = new List<ClsMenuItemModel>();

        if (page == "edit")
        {
            menuItemModel = menuItemService.getMenuItemByID(db, conn, id);
            txtShortDescDefault.Text = menuItemModel[0].MenuDesc_0;
        }
    }

    protected void createTxtLongDescDefault(string page, int id)
    {
        List<ClsMenuItemModel> menuItemModel = new List<ClsMenuItemModel>();

        if (page == "edit")
        {
            menuItemModel = menuItemService.getMenuItemByID(db, conn, id);
            txtLongDescDefault.Text = menuItemModel[0].MenuLongDesc_0;
        }
    }

    protected void createTxtName1(string page, int id)
    {
        List<ClsMenuItemModel> menuItemModel = new List<ClsMenuItemModel>();

        if (page == "edit")
        {
            menuItemModel = menuItemService.getMenuItemByID(db, conn, id);
            txtName1.Text = menuItemModel[0].MenuName_1;
        }
    }

    protected void createTxtShortDesc1(string page, int id)
    {
        List<ClsMenuItemModel> menuItemModel = new List<ClsMenuItemModel>();

        if (page == "edit")
        {
            menuItemModel = menuItemService.getMenuItemByID(db, conn, id);
            txtShortDesc1.Text = menuItemModel[0].MenuDesc_1;
        }
    }

    protected void createTxtLongDesc1(string page, int id)
    {
        List<ClsMenuItemModel> menuItemModel = new List<ClsMenuItemModel>();

        if (page == "edit")
        {
            menuItemModel = menuItemService.getMenuItemByID(db, conn, id);
            txtLongDesc1.Text = menuItemModel[0].MenuLongDesc_1;
        }
    }

    protected void createTxtName2(string page, int id)
    {
        List<ClsMenuItemModel> menuItemModel = new List<ClsMenuItemModel>();

        if (page == "edit")
        {
            menuItemModel = menuItemService.getMenuItemByID(db, conn, id);
            txtName2.Text = menuItemModel[0].MenuName_2;
        }
    }

    protected void createTxtShortDesc2(string page, int id)
    {
        List<ClsMenuItemModel> menuItemModel = new List<ClsMenuItemModel>();

        if (page == "edit")
        {
            menuItemModel = menuItemService.getMenuItemByID(db, conn, id);
            txtShortDesc2.Text = menuItemModel[0].MenuDesc_2;
        }
    }

    protected void createTxtLongDesc2(string page, int id)
    {
        List<ClsMenuItemModel> menuItemModel = new List<ClsMenuItemModel>();

        if (page == "edit")
        {
            menuItemModel = menuItemService.getMenuItemByID(db, conn, id);
            txtLongDesc2.Text = menuItemModel[0].MenuLongDesc_2;
        }
    }

    protected void createTxtMenuItemOrder(string page, int id)
    {
        List<ClsMenuItemModel> menuItemModel = new List<ClsMenuItemModel>();
        // Starts at "0" so an add form posts a value that Convert.ToInt32 in btnSubmit_Click can
        // parse.
        txtItemOrder.Text = "0";

        if (page == "edit")
        {
            menuItemModel = menuItemService.getMenuItemByID(db, conn, id);
            txtItemOrder.Text = menuItemModel[0].MenuItemOrdering.ToString();
        }
    }

    /// <summary>
    /// Fills the picture preview and the name label for an existing item. btnSubmit_Click later
    /// reads back the label markup written here to keep the current image name.
    /// </summary>
    protected void createShowPicture(string page, int id)
    {
        List<ClsMenuItemModel> menuItemModel = new List<ClsMenuItemModel>();

        if (page == "edit")
        {

            menuItemModel = menuItemService.getMenuItemByID(db, conn, id);
            if (menuItemModel[0].MenuImageLink.Replace(" ", "_").Trim() != "" && menuItemModel[0].MenuImageLink.Replace(" ", "_").Trim() != null)
            {
                // Spaces become underscores to match the file name btnSubmit_Click saves, so "my
                // pic.jpg" is loaded from ../Resources/Shop/MenuImage/my_pic.jpg.
                picture1.InnerHtml = "<img src='../" + FolderName + "/" + HttpUtility.HtmlEncode(menuItemModel[0].MenuImageLink.Replace(" ", "_").Trim()) + "' height='100px' width='100px' style='border-style: none' />";
                // The label holds the encoded stored name, then "&nbsp;", then a remove link that
                // reloads this page with clearpic=1; btnSubmit_Click cuts the name off at that
                // "&nbsp;".
                showImageName.InnerHtml = HttpUtility.HtmlEncode(menuItemModel[0].MenuImageLink) + "&nbsp;<a href='addMenuItem.aspx?page=edit&productLevelId=" + menuItemModel[0].ProductLevelID + "&groupId=" + menuItemModel[0].MenuGroupID + "&deptId=" + menuItemModel[0].MenuDeptID + "&id=" + menuItemModel[0].MenuItemID + "&clearpic=1'><img src='../images/icon_close.png' height='25px' width='25px' style='border-style: none' /></a>";
            }
            else
            {
                trShowPic.Style.Add("display", "none");
                showImageName.InnerHtml = this.txtShowPicName;
            }

            // When clearpic is present the picture is hidden and the name is replaced by the
            // placeholder text, so a later submit keeps no image.
            if (Request.QueryString.Get("clearpic") != null)
            {
                trShowPic.Style.Add("display", "none");
                showImageName.InnerHtml = this.txtShowPicName;
            }
        }
    }

    /// <summary>
    /// Shows the price of the newly chosen product. In add mode it also prefills the default name
    /// with the product name; in edit mode the typed names are kept.
    /// </summary>
    protected void ddListProducts_SelectedIndexChanged(object sender, EventArgs e)
    {
        List<ClsProductPriceModel> priceModel = new List<ClsProductPriceModel>();
        List<ClsProductsModel> productModel = new List<ClsProductsModel>();

        int productId = 0;
        string productPrice = "";
        string page = "";

        if (Request.QueryString.Get("page") != null)
        {
            page = Request.QueryString.Get("page");
        }

        productId = Convert.ToInt32(ddListProducts.SelectedValue);
        // Choosing the prompt (value 0) leaves the price label and the name unchanged.
        if (productId != 0)
        {
            priceModel = priceService.getProductPriceByProductID(db, conn, productId);
            if (priceModel.Count > 0) //if have price
            {
                productPrice = String.Format("{0:#,##0.00}", priceModel[0].ProductPrice);
            }
            else //if don't have price
            {
                productPrice = "0";
            }
            lbProductPrice.Text = productPrice;

            // The product is fetched by the selected id, and indexing [0] needs the query to
            // return a row.
            if (page == "add")
            {
                productModel = productService.getProductsByID(db, conn, productId);
                txtNameDefault.Text = productModel[0].ProductName;
            }
        }
    }

    /// <summary>
    /// Collects the form into one menu item model and saves it according to the page mode.
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        ClsMenuItemModel menuItemModel = new ClsMenuItemModel();
        List<ClsMenuItemModel> menuItemList = new List<ClsMenuItemModel>();
        string page = "";

        // The upload folder sits under the application's physical path and is created on the first
        // submit that finds it missing.
        string createFolderName = Request.PhysicalApplicationPath + FolderName;
        if (!Directory.Exists(createFolderName))
        {
            Directory.CreateDirectory(createFolderName);
        }

        if (Request.QueryString.Get("page") != null)
        {
            page = Request.QueryString.Get("page");
        }

        string menuItemId = "";
        string productId = "";
        string productLevelId = "";
        string menuGroupId = "";
        string menuDeptId = "";

        string txtNameDefault = "";
        string txtShortDescDefault = "";
        string txtLongDescDefault = "";

        // A null image link is what gets stored when the item has no picture.
        string imageUrl = null;

        string txtName1 = "";
        string txtShortDesc1 = "";
        string txtLongDesc1 = "";

        string txtName2 = "";
        string txtShortDesc2 = "";
        string txtLongDesc2 = "";

        string txtItemOrder = "";
        DateTime datetimenow = DateTime.Now;

        if (Request.QueryString.Get("productLevelId") != null)
        {
            productLevelId = Request.QueryString.Get("productLevelId");
        }
        if (Request.QueryString.Get("groupId") != null)
        {
            menuGroupId = Request.QueryString.Get("groupId");
        }
        if (Request.QueryString.Get("deptId") != null)
        {
            menuDeptId = Request.QueryString.Get("deptId");
        }

        menuItemId = txtMenuItemID.Text;
        productId = ddListProducts.SelectedValue;

        txtNameDefault = this.txtNameDefault.Text;
        txtShortDescDefault = this.txtShortDescDefault.Text;
        txtLongDescDefault = this.txtLongDescDefault.Text;

        // Only a posted file whose name maps to an image MIME type is saved. Its stored name is
        // the base file name with spaces turned into underscores, for example "C:\x\my pic.png"
        // becomes "my_pic.png".
        if (txtImageLink1.HasFile && isImageFileName(this.txtImageLink1.FileName))
        {
            imageUrl = Path.GetFileName(this.txtImageLink1.FileName).Replace(" ", "_").Trim();
            this.txtImageLink1.SaveAs(Path.Combine(createFolderName, imageUrl));
        }
        else
        {
            imageUrl = null;
        }

        // An edit with no new upload either clears the image (clearpic) or keeps the current one.
        if (page == "edit" && imageUrl == null)
        {
            if (Request.QueryString.Get("clearpic") != null)
            {
                imageUrl = null;
            }
            else
            {
                // Recovers the current name from the label markup set in createShowPicture; for
                // example "a&amp;b.jpg&nbsp;<a ...>" cuts at "&nbsp;" and decodes to "a&b.jpg".
                // Without "&nbsp;" the link becomes null.
                int nameEnd = this.showImageName.InnerHtml.IndexOf("&nbsp;");
                imageUrl = nameEnd >= 0 ? HttpUtility.HtmlDecode(this.showImageName.InnerHtml.Substring(0, nameEnd)) : null;
            }
        }

        txtName1 = this.txtName1.Text;
        txtShortDesc1 = this.txtShortDesc1.Text;
        txtLongDesc1 = this.txtLongDesc1.Text;

        txtName2 = this.txtName2.Text;
        txtShortDesc2 = this.txtShortDesc2.Text;
        txtLongDesc2 = this.txtLongDesc2.Text;

        txtItemOrder = this.txtItemOrder.Text;

        // Convert.ToInt32 throws FormatException on an empty string, so a request without
        // productLevelId, groupId or deptId in its query string fails here, as does a non-numeric
        // order.
        menuItemModel.MenuItemID = Convert.ToInt32(menuItemId);
        menuItemModel.ProductID = Convert.ToInt32(productId);
        menuItemModel.ProductLevelID = Convert.ToInt32(productLevelId);
        menuItemModel.MenuGroupID = Convert.ToInt32(menuGroupId);
        menuItemModel.MenuDeptID = Convert.ToInt32(menuDeptId);
        menuItemModel.MenuName_0 = txtNameDefault;
        menuItemModel.MenuDesc_0 = txtShortDescDefault;
        menuItemModel.MenuLongDesc_0 = txtLongDescDefault;
        menuItemModel.MenuImageLink = imageUrl;
        menuItemModel.MenuName_1 = txtName1;
        menuItemModel.MenuDesc_1 = txtShortDesc1;
        menuItemModel.MenuLongDesc_1 = txtLongDesc1;
        menuItemModel.MenuName_2 = txtName2;
        menuItemModel.MenuDesc_2 = txtShortDesc2;
        menuItemModel.MenuLongDesc_2 = txtLongDesc2;
        menuItemModel.MenuItemOrdering = Convert.ToInt32(txtItemOrder);
        // The update time is the server's local time at submit.
        menuItemModel.UpdateDate = datetimenow;

        menuItemList.Add(menuItemModel);

        // For a page value other than add or edit nothing is saved and no redirect happens, so the
        // form simply renders again.
        if (page == "add")
        {
            menuItemService.insertMenuItem(db, conn, menuItemList);
            // Redirects back to the list with the same filters the form was opened with.
            Response.Redirect("listMenuItem.aspx?productLevelId=" + productLevelId + "&groupId=" + menuGroupId + "&deptId=" + menuDeptId);
        }
        else if (page == "edit")
        {
            menuItemService.updateMenuItem(db, conn, menuItemList);
            Response.Redirect("listMenuItem.aspx?productLevelId=" + productLevelId + "&groupId=" + menuGroupId + "&deptId=" + menuDeptId);
        }
    }

    /// <summary>
    /// Judges by file name only: the path is stripped, a name without an extension is rejected, and
    /// MimeMapping maps the extension, so "photo.PNG" gives "image/png" and passes while "doc.pdf"
    /// gives "application/pdf" and fails.
    /// </summary>
    private static bool isImageFileName(string fileName)
    {
        string name = Path.GetFileName(fileName);
        if (String.IsNullOrEmpty(name) || Path.GetExtension(name) == "")
        {
            return false;
        }
        return MimeMapping.GetMimeMapping(name).StartsWith("image/", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Function use to get all display text from language configure from Xml file
    /// </summary>
    protected void callLanguageXml()
    {
        String strFileName = null;
        String strFilePath = null;

        int langid = Convert.ToInt32(Session["LangID"]);
        strFileName = "Language05.xml";
        strFilePath = Request.PhysicalApplicationPath;
        strFilePath = strFilePath + "\\Resources\\";
        strFilePath = strFilePath + strFileName;

        List<pRoMiSeLanguage.Language_Data> nList = new List<pRoMiSeLanguage.Language_Data>();
        // The list is used by index, so it must hold at least 15 entries (0 to 14) or the
        // assignments below throw.
        nList = pRoMiSeLanguage.pRoMiSeLanguage.ListLangInfo(40007, -1, -1, langid, strFilePath);

        this.btnSubmit.Text = nList[0].Lang;
        this.btnCancel.Value = nList[1].Lang;
        this.Label1.Text = nList[2].Lang;
        this.Label2.Text = nList[3].Lang;
        this.Label3.Text = nList[4].Lang;
        this.Label4.Text = nList[5].Lang;
        this.Label5.Text = nList[6].Lang;
        this.Label6.Text = nList[7].Lang;
        this.Label7.Text = nList[8].Lang;
        this.Label8.Text = nList[9].Lang;
        // Entries 7 and 8 are shared by three label pairs (Label6/7, Label9/10, Label12/13), so
        // they show the same texts in each language section.
        this.Label9.Text = nList[7].Lang;
        this.Label10.Text = nList[8].Lang;
        this.Label11.Text = nList[10].Lang;
        this.Label12.Text = nList[7].Lang;
        this.Label13.Text = nList[8].Lang;
        this.Label14.Text = nList[11].Lang;
        this.Label15.Text = nList[12].Lang;

        // Kept in fields rather than on controls because Page_Load and createShowPicture build
        // markup from them later in the request.
        this.txtPrevPage = nList[13].Lang;
        this.txtShowPicName = nList[14].Lang;
    }

}
