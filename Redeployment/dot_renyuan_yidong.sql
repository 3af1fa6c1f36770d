create table dot_renyuan_yidong (
    shenfenhao nvarchar(50) not null,
    applyTime datetime,
    acceptTime datetime,
    applyDepartment nvarchar(50),
    oldValue nvarchar(100),
    tarGet nvarchar(100),
    Kind nvarchar(20),
    state nvarchar(20),
    beiZhu nvarchar(200)
);
