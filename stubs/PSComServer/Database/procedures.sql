-- Procedures of the PSCom server stand-in's database: the ones the console calls, each a header line
-- "-- PROCEDURE name" followed by its SQL. Parameters come by name (@Name, dots as _) and by position (@p0, @p1, ...);
-- the first row of the last result is the procedure's output values.

-- PROCEDURE PSAccessTimeCreate
INSERT INTO PSACCESSTIME (Name, TimeTable, TimeTableDay, TimeTableStart, TimeTableEnd, CreatedBy)
    VALUES (@Name, @TimeTable, @TimeTableDay, @TimeTableStart, @TimeTableEnd, @PSSECURCTL);
SELECT last_insert_rowid() AS AccessTimeId;

-- PROCEDURE PSAccessTimeModify
SELECT Name AS OldName FROM PSACCESSTIME WHERE AccessTimeId = @AccessTimeId;
UPDATE PSACCESSTIME SET Name = @Name, TimeTable = @TimeTable, TimeTableDay = @TimeTableDay, TimeTableStart = @TimeTableStart,
    TimeTableEnd = @TimeTableEnd, ModifiedBy = @PSSECURCTL WHERE AccessTimeId = @AccessTimeId;

-- PROCEDURE CCustomModuleInsert
INSERT INTO ResourceObject (ParentId, ResourceType) VALUES (1, @p10);
INSERT INTO CUSTOMMODULETABLE (ccontextobjectresource_id, creationdate, lastupdated, name, pckaging_folder, module_flags,
    x64_flags, x64_filename, x86_flags, x86_filename, spoolq_id, install_order, timestamp)
    VALUES (last_insert_rowid(), datetime('now'), datetime('now'), @p11, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, randomblob(8));
SELECT 1 AS p21, id AS p22, version AS p23 FROM CUSTOMMODULETABLE WHERE id = last_insert_rowid();

-- PROCEDURE CCustomModuleUpdate
UPDATE CUSTOMMODULETABLE SET name = @p3, pckaging_folder = @p4, module_flags = @p5, x64_flags = @p6, x64_filename = @p7,
    x86_flags = @p8, x86_filename = @p9, spoolq_id = @p10, install_order = @p11, lastupdated = datetime('now'),
    version = version + 1, timestamp = randomblob(8) WHERE id = @p2;
SELECT id AS p22, version AS p23 FROM CUSTOMMODULETABLE WHERE id = @p2;

-- PROCEDURE CCustomModuleDelete
DELETE FROM ResourceObject WHERE Id = (SELECT ccontextobjectresource_id FROM CUSTOMMODULETABLE WHERE id = @p1);
DELETE FROM CUSTOMMODULETABLE WHERE id = @p1;

-- PROCEDURE ReleaseStationSelect
SELECT Id, StationId AS "Station.Id", BankId AS "Bank.Id", ManagementZoneId AS "ManagementZone.Id" FROM ReleaseStation;

-- PROCEDURE ReleaseStationUpdate
INSERT OR REPLACE INTO ReleaseStation (Id, StationId, BankId, ManagementZoneId)
    VALUES (CASE WHEN @Id > 0 THEN @Id END, @Station_Id, @Bank_Id, @ManagementZone_Id);

-- PROCEDURE ReleaseStationDelete
DELETE FROM ReleaseStation WHERE Id = @Id;

-- PROCEDURE ComputerCreate
INSERT INTO Computer (branchId, computerGroupId, name, displayName, description, computerTypeId, active, osType, versionNumber, timestamp)
    VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, randomblob(8));
SELECT last_insert_rowid() AS Id;

-- PROCEDURE ComputerGet
SELECT id, name, displayName, description, computerGroupId, computerTypeId, branchId, active, osType, versionNumber, timestamp
    FROM Computer WHERE @p0 IS NULL OR id = @p0 ORDER BY name;

-- PROCEDURE ComputerUpdate
UPDATE Computer SET name = @p2, displayName = @p3, description = @p4, branchId = @p5, computerGroupId = @p6, computerTypeId = @p7,
    active = @p8, osType = @p9, versionNumber = @p10, timestamp = randomblob(8) WHERE id = @p0 AND timestamp = @p1;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;

-- PROCEDURE ComputerDelete
DELETE FROM Computer WHERE id = @p0 AND timestamp = @p1;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;

-- PROCEDURE QuestionGroupInsert
INSERT INTO QuestionGroup (name, charge_model_id, ordered_questions, gq_allow_last_answers, single_click, skip_dms_confirm,
    hide_shortcuts, hide_history, mandatory_cost_centers, timestamp)
    VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, randomblob(8));
SELECT * FROM QuestionGroup WHERE id = last_insert_rowid();

-- PROCEDURE QuestionGroupModify
UPDATE QuestionGroup SET name = @p1, charge_model_id = @p2, ordered_questions = @p3, gq_allow_last_answers = @p4, single_click = @p5,
    skip_dms_confirm = @p6, hide_shortcuts = @p7, hide_history = @p8, mandatory_cost_centers = @p9, timestamp = randomblob(8)
    WHERE id = @p0;
SELECT * FROM QuestionGroup WHERE id = @p0;

-- PROCEDURE QuestionGroupSelect
SELECT * FROM QuestionGroup WHERE @p0 IS NULL OR id = @p0 ORDER BY name;

-- PROCEDURE QuestionGroupDelete
DELETE FROM QuestionGroup WHERE id = @p0;

-- PROCEDURE DBSP_CHARGINGMODEL_CREATE
INSERT INTO ChargingModel (ChargingModelName, Timestamp) VALUES (@p2, randomblob(8));
SELECT last_insert_rowid() AS p1;

-- PROCEDURE DBSP_CHARGINGMODEL_UPDATE
UPDATE ChargingModel SET ChargingModelName = @p3, Timestamp = randomblob(8) WHERE ChargingModelID = @p2 AND Timestamp = @p1;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;

-- PROCEDURE DBSP_CHARGINGMODEL_DELETE
UPDATE ChargingModel SET Status = 0, Timestamp = randomblob(8) WHERE ChargingModelID = @p2 AND Timestamp = @p1;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;

-- PROCEDURE DBFT_ADMIN_CMMODEL_GET
SELECT ChargingModelID, ChargingModelName, IsOfflineChargingModel, Timestamp FROM ChargingModel WHERE Status = @p1 ORDER BY ChargingModelName;

-- PROCEDURE DBSP_CATEGORY_CREATE
INSERT INTO Category (ChargeName, RTE_ChargingModel, RTE_Rate, EnableUserConstraints, EnableUserGroupConstraints,
    EnableParentCostCenterConstraints, Timestamp) VALUES (@p2, @p3, @p4, @p5, @p6, @p7, randomblob(8));
SELECT last_insert_rowid() AS p1;

-- PROCEDURE DBSP_CATEGORY_UPDATE
UPDATE Category SET ChargeName = @p3, RTE_ChargingModel = @p4, RTE_Rate = @p5, EnableUserConstraints = @p6,
    EnableUserGroupConstraints = @p7, EnableParentCostCenterConstraints = @p8, Timestamp = randomblob(8)
    WHERE ChargeID = @p2 AND Timestamp = @p1;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;

-- PROCEDURE DBSP_CATEGORY_DELETE
UPDATE Category SET Status = 0, Timestamp = randomblob(8) WHERE ChargeID = @p2 AND Timestamp = @p1;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;

-- PROCEDURE DBSP_COSTCENTERNODE_UPDATECHARGEMODEL
UPDATE Category SET RTE_ChargingModel = @p1, RTE_Rate = @p2 WHERE ChargeID = @p0;
SELECT changes() - 1 AS result;

-- PROCEDURE DBFT_ADMIN_CATEGORY_GET
SELECT ChargeID, ChargeName, RTE_ChargingModel, RTE_Rate, EnableUserConstraints, EnableUserGroupConstraints,
    EnableParentCostCenterConstraints, Timestamp FROM Category WHERE Status = @p1 ORDER BY ChargeName;

-- PROCEDURE StartupNoticeGet
SELECT Id, Name, Description, Caption, OkButton, CancelButton, Timestamp FROM StartupNotice WHERE @p0 IS NULL OR Id = @p0 ORDER BY Name;

-- PROCEDURE StartupNoticeInsert
INSERT INTO StartupNotice (Name, Description, Caption, OkButton, CancelButton, Timestamp)
    VALUES (@Name, ifnull(@Description, ''), ifnull(@Caption, ''), ifnull(@OkButton, ''), ifnull(@CancelButton, ''), randomblob(8));

-- PROCEDURE StartupNoticeUpdate
UPDATE StartupNotice SET Name = @Name, Description = ifnull(@Description, ''), Caption = ifnull(@Caption, ''), OkButton = ifnull(@OkButton, ''),
    CancelButton = ifnull(@CancelButton, ''), Timestamp = randomblob(8) WHERE Id = @Id AND Timestamp = @Timestamp;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;

-- PROCEDURE StartupNoticeDelete
DELETE FROM StartupNotice WHERE Id = @Id AND Timestamp = @Timestamp;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;

-- PROCEDURE ServiceTypeGetAll
SELECT Id, Name, Port, Timeout, Timestamp FROM ServiceType ORDER BY Name;

-- PROCEDURE ServiceTypeUpdate
UPDATE ServiceType SET Name = @Name, Port = @Port, Timeout = @Timeout, Timestamp = randomblob(8) WHERE Id = @Id AND Timestamp = @Timestamp;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;

-- PROCEDURE RegularExpressionGetAll
SELECT Id, OrderBy, Match, PreMatch, PostMatch, Timestamp FROM RegularExpression ORDER BY OrderBy;

-- PROCEDURE RegularExpressionRenumber
UPDATE RegularExpression SET OrderBy = OrderBy + 1, Timestamp = randomblob(8) WHERE OrderBy >= @OrderBy;

-- PROCEDURE RegularExpressionCreate
INSERT INTO RegularExpression (OrderBy, Match, PreMatch, PostMatch, Timestamp)
    VALUES (@OrderBy, @Match, ifnull(@PreMatch, ''), ifnull(@PostMatch, ''), randomblob(8));

-- PROCEDURE RegularExpressionUpdate
UPDATE RegularExpression SET OrderBy = @OrderBy, Match = @Match, PreMatch = ifnull(@PreMatch, ''), PostMatch = ifnull(@PostMatch, ''),
    Timestamp = randomblob(8) WHERE Id = @Id AND Timestamp = @Timestamp;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;

-- PROCEDURE RegularExpressionDelete
DELETE FROM RegularExpression WHERE Id = @Id AND Timestamp = @Timestamp;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;

-- PROCEDURE proc_PrintGroup_Read
SELECT g.PrintGroupID, g.Name, g.Description, g.PrintOption, g.PurgeTime, j.Name AS JobCostMethodName, g.Printers, g.Queues,
    g.PrintGroupFlags, g.BannerType, g.BannerPath, g.BannerTemplate, g.DefaultRegionIsValid, g.LastChange
    FROM PrintGroup g LEFT JOIN JobCostMethod j ON j.Id = g.JobCostMethodId WHERE @p0 IS NULL OR g.PrintGroupID = @p0 ORDER BY g.Name;

-- PROCEDURE proc_PrintGroup_Create
INSERT INTO PrintGroup (Name, Description, PrintOption, PurgeTime, JobCostMethodId, Printers, Queues, PrintGroupFlags, BannerType,
    BannerPath, BannerTemplate, LastChange)
    VALUES (@p0, @p1, @p2, @p3, @p4, ifnull(@p5, ''), ifnull(@p6, ''), @p7, @p8, ifnull(@p9, ''), ifnull(@p10, ''), randomblob(8));
SELECT last_insert_rowid() AS PrintGroupID;

-- PROCEDURE proc_PrintGroup_Update
UPDATE PrintGroup SET Name = @p1, Description = @p2, PrintOption = @p3, PurgeTime = @p4, JobCostMethodId = @p5, Printers = ifnull(@p6, ''),
    Queues = ifnull(@p7, ''), PrintGroupFlags = @p8, BannerType = @p9, BannerPath = ifnull(@p10, ''), BannerTemplate = ifnull(@p11, ''),
    LastChange = randomblob(8) WHERE PrintGroupID = @p12 AND LastChange = @p0;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;
SELECT CASE WHEN Queues = '' THEN 0 ELSE length(Queues) - length(replace(Queues, '#', '')) + 1 END AS AffectedQueueCount
    FROM PrintGroup WHERE PrintGroupID = @p12;

-- PROCEDURE proc_PrintGroup_Delete
DELETE FROM PrintGroup WHERE PrintGroupID = @p0;

-- PROCEDURE ServerGet
SELECT Id, Name, Description, Status, Timestamp FROM Server WHERE @p0 IS NULL OR Id = @p0 ORDER BY Name;

-- PROCEDURE ServerUpdate
UPDATE Server SET Name = @Name, Description = @Description, Timestamp = randomblob(8) WHERE Id = @Id AND Timestamp = @Timestamp;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;
SELECT Id, Name, Description, Status, Timestamp FROM Server WHERE Id = @Id;

-- PROCEDURE INSFULLCOMPUTERGROUP
INSERT INTO COMPUTERGROUPS (COMPUTERGROUP, BRANCH, ACCESSTIME, HOLIDAYGROUP, ALLOWSTANDALONE, CANEXTEND, DESCRIPTION, STARTUPNOTICE,
    REBOOTONLOGOFF, RESERVATIONTYPE, EXPRESSRESERVATION, SHOWEXPRESSINFO, SHOWLIBRARIANLOGON, POWEROFF, TIMESTAMP)
    VALUES (@COMPUTERGROUP, @BRANCH, @ACCESSTIME, @HOLIDAYGROUP, @ALLOWSTANDALONE, @CANEXTEND, @DESCRIPTION, @STARTUPNOTICE,
    @REBOOTONLOGOFF, @RESERVATIONTYPE, @EXPRESSRESERVATION, @SHOWEXPRESSINFO, @SHOWLIBRARIANLOGON, @POWEROFF, randomblob(8));
SELECT last_insert_rowid() AS OUTPUT_ID;

-- PROCEDURE UPDFULLCOMPUTERGROUP
UPDATE COMPUTERGROUPS SET COMPUTERGROUP = @COMPUTERGROUP, BRANCH = @BRANCH, ACCESSTIME = @ACCESSTIME, HOLIDAYGROUP = @HOLIDAYGROUP,
    ALLOWSTANDALONE = @ALLOWSTANDALONE, CANEXTEND = @CANEXTEND, DESCRIPTION = @DESCRIPTION, STARTUPNOTICE = @STARTUPNOTICE,
    REBOOTONLOGOFF = @REBOOTONLOGOFF, RESERVATIONTYPE = @RESERVATIONTYPE, EXPRESSRESERVATION = @EXPRESSRESERVATION,
    SHOWEXPRESSINFO = @SHOWEXPRESSINFO, POWEROFF = @POWEROFF, SHOWLIBRARIANLOGON = @SHOWLIBRARIANLOGON, TIMESTAMP = randomblob(8)
    WHERE ID = @ID AND TIMESTAMP = @TIMESTAMP;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;
