-- TelvoNex site tables: the columns that the TelvoNex.DataAccess classes select and write.
CREATE TABLE Users (
    ID int identity(1,1) primary key,
    UserName nvarchar(50),
    Password nvarchar(50),
    Authority nvarchar(255),
    State int,
    EditDate datetime,
    Alias nvarchar(50)
);
CREATE TABLE Level1 (
    ID int identity(1,1) primary key,
    Level1Name nvarchar(50),
    ShowNo int,
    State int,
    EditDate datetime
);
CREATE TABLE Level2 (
    ID int identity(1,1) primary key,
    Level2Name nvarchar(50),
    Level1ID int,
    ShowNo int,
    State int,
    EditDate datetime
);
CREATE TABLE Articals (
    ID int identity(1,1) primary key,
    Title nvarchar(255),
    Contents nvarchar(max),
    Level2ID int,
    ImageUrl nvarchar(255),
    Hits int,
    EditDate datetime,
    UserID int,
    State int
);
CREATE TABLE Announce (
    ID int identity(1,1) primary key,
    Title nvarchar(255),
    Contents nvarchar(max),
    State int,
    EditDate datetime,
    UserID int
);
CREATE TABLE AnnounceL1 (
    ID int identity(1,1) primary key,
    DisplayDate datetime,
    Title nvarchar(255),
    Contents nvarchar(max),
    Level1ID int,
    State int,
    EditDate datetime,
    UserID int
);
CREATE TABLE AnnounceL2 (
    ID int identity(1,1) primary key,
    DisplayDate datetime,
    Title nvarchar(255),
    Contents nvarchar(max),
    Level2ID int,
    State int,
    EditDate datetime,
    UserID int
);
CREATE TABLE FLinks (
    ID int identity(1,1) primary key,
    SiteName nvarchar(100),
    SiteUrl nvarchar(255),
    MasterName nvarchar(50),
    MasterEmail nvarchar(100),
    MasterContact nvarchar(100),
    LinkType int,
    State int,
    ApplyDate datetime,
    ConfirmDate datetime
);
CREATE TABLE LMessage (
    ID int identity(1,1) primary key,
    GuestName nvarchar(50),
    Email nvarchar(100),
    Message nvarchar(max),
    State int,
    EditDate datetime
);
CREATE TABLE Settings (
    ID int identity(1,1) primary key,
    KeyFlag nvarchar(50),
    Contents nvarchar(max)
);
