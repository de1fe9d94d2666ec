-- The authority stand-in's own tables (stubs/Authority), created in the current database (authority).
-- Column names are those the site's WHERE fragments name (deleteflag, typeid, sortheight, ModuleId,
-- GroupID, BelongToOrgId, loginname, SubSysId, LoginTime).

CREATE TABLE OrganizationType (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    CName VARCHAR(100) NOT NULL DEFAULT '',
    PreTypeID INT NOT NULL DEFAULT 0,
    Picture VARCHAR(200) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE Organization (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    CName VARCHAR(100) NOT NULL DEFAULT '',
    EName VARCHAR(100) NOT NULL DEFAULT '',
    ShortName VARCHAR(100) NOT NULL DEFAULT '',
    PreID INT NOT NULL DEFAULT 0,
    TypeID INT NOT NULL DEFAULT 0,
    SortHeight INT NOT NULL DEFAULT 0,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    DeleteFlag TINYINT(1) NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE Users (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    LoginName VARCHAR(50) NOT NULL DEFAULT '',
    Password VARCHAR(50) NOT NULL DEFAULT '',
    UserCName VARCHAR(50) NOT NULL DEFAULT '',
    UserEName VARCHAR(50) NOT NULL DEFAULT '',
    Sex VARCHAR(10) NOT NULL DEFAULT '',
    Phone VARCHAR(50) NOT NULL DEFAULT '',
    Tel VARCHAR(50) NOT NULL DEFAULT '',
    Email VARCHAR(100) NOT NULL DEFAULT '',
    Address VARCHAR(200) NOT NULL DEFAULT '',
    PhotoURL VARCHAR(200) NOT NULL DEFAULT '',
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    DeleteFlag TINYINT(1) NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

-- A user stands in every organisation on the path from the root to his bottom organisation.
CREATE TABLE UserPosition (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserID INT NOT NULL,
    OrganizationID INT NOT NULL,
    OrganizationType INT NOT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE UserGroup (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    CName VARCHAR(100) NOT NULL DEFAULT '',
    EName VARCHAR(100) NOT NULL DEFAULT '',
    Remark VARCHAR(500) NOT NULL DEFAULT '',
    BelongToOrgId VARCHAR(20) NOT NULL DEFAULT 'ALL',
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    DeleteFlag TINYINT(1) NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

-- Who is in a group: ConditionType '1' = white list (a user id), '0' = black list (a user id),
-- otherwise the bottom organisation type's id with an organisation id ('-1|-1' = none chosen).
CREATE TABLE UserGroupQueryCondition (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserGroupID INT NOT NULL,
    ConditionType VARCHAR(20) NOT NULL,
    ConditionValue VARCHAR(50) NOT NULL
) DEFAULT CHARSET=utf8mb4;

-- Modules of the subsystems (the site is subsystem '0005'), functions in a module, actions,
-- the rights (function code + action code) and the rights a group holds in a module.
CREATE TABLE Module (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    CName VARCHAR(100) NOT NULL DEFAULT '',
    PreID INT NOT NULL DEFAULT 0,
    SubSysID VARCHAR(10) NOT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE Functions (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    FunCode VARCHAR(50) NOT NULL,
    CName VARCHAR(100) NOT NULL DEFAULT '',
    PreID INT NOT NULL DEFAULT 0,
    ModuleID INT NOT NULL,
    DeleteFlag TINYINT(1) NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE XAction (
    ActionCode VARCHAR(20) NOT NULL PRIMARY KEY,
    CName VARCHAR(50) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE ActionFun (
    ActionFunCode VARCHAR(70) NOT NULL PRIMARY KEY,
    FunCode VARCHAR(50) NOT NULL,
    ActionCode VARCHAR(20) NOT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE ActionFunGroup (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ActionFunCode VARCHAR(70) NOT NULL,
    GroupID INT NOT NULL,
    ModuleID INT NOT NULL,
    DeleteFlag TINYINT(1) NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE LogLogin (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    LoginTime DATETIME NOT NULL,
    UserID INT NOT NULL,
    SubSysId VARCHAR(10) NOT NULL DEFAULT '',
    Browser VARCHAR(100) NOT NULL DEFAULT '',
    IP VARCHAR(50) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;
