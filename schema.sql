-- Tables of the menu item page. Products and their prices are kept by the larger program.
CREATE TABLE IF NOT EXISTS products (
    ProductID INT NOT NULL PRIMARY KEY,
    ProductCode VARCHAR(50) NOT NULL,
    ProductName VARCHAR(200) NOT NULL
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS productprice (
    ProductID INT NOT NULL PRIMARY KEY,
    ProductPrice DECIMAL(12, 2) NOT NULL
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS menuitem (
    MenuItemID INT NOT NULL PRIMARY KEY,
    ProductID INT NOT NULL,
    ProductLevelID INT NOT NULL,
    MenuGroupID INT NOT NULL,
    MenuDeptID INT NOT NULL,
    MenuName_0 VARCHAR(200),
    MenuDesc_0 VARCHAR(500),
    MenuLongDesc_0 TEXT,
    MenuImageLink VARCHAR(255),
    MenuName_1 VARCHAR(200),
    MenuDesc_1 VARCHAR(500),
    MenuLongDesc_1 TEXT,
    MenuName_2 VARCHAR(200),
    MenuDesc_2 VARCHAR(500),
    MenuLongDesc_2 TEXT,
    MenuItemOrdering INT NOT NULL,
    UpdateDate DATETIME NOT NULL
) DEFAULT CHARSET = utf8mb4;
