-- Procedures of the PSCom server stand-in's database: the ones the console calls, each a header line
-- "-- PROCEDURE name" followed by its SQL. Parameters come by name (@Name, dots as _) and by position (@p0, @p1, ...);
-- the first row of the last result is the procedure's output values. {@name} takes the text of a where clause handed
-- in (1 = 1 when none is); remove_print_job(id) takes a job out of the print service's queue.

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
SELECT Id, StationId AS "Station.Id", BankId AS "Bank.Id", ManagementZoneId AS "ManagementZone.Id",
    (SELECT StationIdentifier FROM StationTerminalType WHERE StationId = ReleaseStation.StationId) AS TerminalType FROM ReleaseStation
    WHERE @Id IS NULL OR Id = @Id;

-- PROCEDURE PSSCMEvritroStationsGet
SELECT s.Id, s.Name, s.Description, s.BankId AS Bank_Parent_Id, s.AccessTimeId AS AccessTime_Parent_Id, s.PrintServerId AS PrintServer_Parent_Id,
    s.SignUpServerId AS SignUpServer_Parent_Id, s.OperationType, s.DefaultOperationType, s.ExternalName, t.StationIdentifier AS PCTerminalType,
    s.InactivityTimeout, ifnull((SELECT group_concat(mfd_id, char(10)) FROM mfd_to_station WHERE station_id = s.Id), '') AS DBRelatedPrinters
    FROM EvritroStation s LEFT JOIN StationTerminalType t ON t.StationId = s.Id WHERE @Id = -1 OR s.Id = @Id ORDER BY s.Name;

-- PROCEDURE PCEvritroStationInsert
INSERT INTO EvritroStation (Name, Description, OperationType, DefaultOperationType, ExternalName, BankId, PrintServerId, SignUpServerId,
    Accounting, AutoTrack, SendToViewer)
    VALUES (@Name, ifnull(@Description, ''), @OperationType, @DefaultOperationType, ifnull(@ExternalName, ''), @Bank_Id, @PrintServer_Id,
    @SignupServer_Id, @Accounting, @AutoTrack, @SendToViewer);
SELECT last_insert_rowid() AS Id;

-- PROCEDURE ETSTcpipConfigInsert
INSERT INTO TcpipConfig (TcpipConfigName, TerminalType80, Udf2, Attributes) VALUES (@Name, @TerminalType80, @Udf2, @Attributes);
SELECT last_insert_rowid() AS Id;

-- PROCEDURE UpdateFrameType
UPDATE TcpipConfig SET Attributes = @Attributes WHERE TcpipConfigID = @Id;

-- PROCEDURE UpdateMFDPackages
UPDATE TcpipConfig SET Udf2 = @Udf2 WHERE TcpipConfigID = @Id;

-- PROCEDURE UpdateStationConfig
UPDATE TcpipConfig SET Udf2 = @Udf2, Attributes = @Attributes WHERE TcpipConfigID = @Id;

-- PROCEDURE PrinterDeviceSelect
SELECT p.Id, p.Name, p.Server, p.Description, (SELECT Name FROM Drivers WHERE Name = p.DriverName LIMIT 1) AS "driver.Name",
    p.DeviceType AS deviceType FROM PrinterDevice p WHERE @Id IS NULL OR p.Id = @Id ORDER BY p.Name;

-- PROCEDURE PrinterDeviceDelete
SELECT remove_printer(Name) FROM PrinterDevice WHERE Id = @Id;
DELETE FROM PrinterDevice WHERE Id = @Id;

-- PROCEDURE UpdateUserCache
SELECT sum(update_user_cache(PRI_Username, purse_balance)) AS Updated FROM UserList;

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
-- a queue belongs to the print group that lists it
UPDATE Queue SET print_group_id = last_insert_rowid() WHERE instr('#' || ifnull(@p6, '') || '#', '#' || id || '#') > 0;
SELECT last_insert_rowid() AS PrintGroupID;

-- PROCEDURE proc_PrintGroup_Update
UPDATE PrintGroup SET Name = @p1, Description = @p2, PrintOption = @p3, PurgeTime = @p4, JobCostMethodId = @p5, Printers = ifnull(@p6, ''),
    Queues = ifnull(@p7, ''), PrintGroupFlags = @p8, BannerType = @p9, BannerPath = ifnull(@p10, ''), BannerTemplate = ifnull(@p11, ''),
    LastChange = randomblob(8) WHERE PrintGroupID = @p12 AND LastChange = @p0;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;
UPDATE Queue SET print_group_id = CASE WHEN instr('#' || ifnull(@p7, '') || '#', '#' || id || '#') > 0 THEN @p12 END
    WHERE print_group_id = @p12 OR instr('#' || ifnull(@p7, '') || '#', '#' || id || '#') > 0;
SELECT CASE WHEN Queues = '' THEN 0 ELSE length(Queues) - length(replace(Queues, '#', '')) + 1 END AS AffectedQueueCount
    FROM PrintGroup WHERE PrintGroupID = @p12;

-- PROCEDURE proc_PrintGroup_Delete
DELETE FROM PrintGroup WHERE PrintGroupID = @p0;
UPDATE Queue SET print_group_id = NULL WHERE print_group_id = @p0;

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
INSERT INTO RELCOMPUTERGROUPSTOUSERGROUPS (COMPUTERGROUPID, USERGROUPID)
    SELECT (SELECT ID FROM COMPUTERGROUPS WHERE COMPUTERGROUP = @COMPUTERGROUP), Item FROM TempRows WHERE TempId = @BRANCH_TEMP_ID;
INSERT INTO PROMPTVALUES (COMPUTERGROUPID, PROMPTID)
    SELECT (SELECT ID FROM COMPUTERGROUPS WHERE COMPUTERGROUP = @COMPUTERGROUP), Item FROM TempRows WHERE TempId IN (@LIMITPROMPT_TEMP_ID, @ADDINFOPROMPT_TEMP_ID);
DELETE FROM TempRows WHERE TempId IN (@BRANCH_TEMP_ID, @LIMITPROMPT_TEMP_ID, @ADDINFOPROMPT_TEMP_ID);
SELECT ID AS OUTPUT_ID FROM COMPUTERGROUPS WHERE COMPUTERGROUP = @COMPUTERGROUP;

-- PROCEDURE UPDFULLCOMPUTERGROUP
UPDATE COMPUTERGROUPS SET COMPUTERGROUP = @COMPUTERGROUP, BRANCH = @BRANCH, ACCESSTIME = @ACCESSTIME, HOLIDAYGROUP = @HOLIDAYGROUP,
    ALLOWSTANDALONE = @ALLOWSTANDALONE, CANEXTEND = @CANEXTEND, DESCRIPTION = @DESCRIPTION, STARTUPNOTICE = @STARTUPNOTICE,
    REBOOTONLOGOFF = @REBOOTONLOGOFF, RESERVATIONTYPE = @RESERVATIONTYPE, EXPRESSRESERVATION = @EXPRESSRESERVATION,
    SHOWEXPRESSINFO = @SHOWEXPRESSINFO, POWEROFF = @POWEROFF, SHOWLIBRARIANLOGON = @SHOWLIBRARIANLOGON, TIMESTAMP = randomblob(8)
    WHERE ID = @ID AND TIMESTAMP = @TIMESTAMP;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;
DELETE FROM RELCOMPUTERGROUPSTOUSERGROUPS WHERE COMPUTERGROUPID = @ID AND @BRANCH_TEMP_ID IS NOT NULL;
INSERT INTO RELCOMPUTERGROUPSTOUSERGROUPS (COMPUTERGROUPID, USERGROUPID) SELECT @ID, Item FROM TempRows WHERE TempId = @BRANCH_TEMP_ID;
DELETE FROM PROMPTVALUES WHERE COMPUTERGROUPID = @ID AND (@LIMITPROMPT_TEMP_ID IS NOT NULL OR @ADDINFOPROMPT_TEMP_ID IS NOT NULL);
INSERT INTO PROMPTVALUES (COMPUTERGROUPID, PROMPTID) SELECT @ID, Item FROM TempRows WHERE TempId IN (@LIMITPROMPT_TEMP_ID, @ADDINFOPROMPT_TEMP_ID);
DELETE FROM TempRows WHERE TempId IN (@BRANCH_TEMP_ID, @LIMITPROMPT_TEMP_ID, @ADDINFOPROMPT_TEMP_ID);

-- PROCEDURE NewMenuLookup_AccessTime
SELECT TimeTableDay AS accesstime_startday, TimeTableStart AS accesstime_start, TimeTableEnd AS accesstime_end
    FROM PSACCESSTIME WHERE AccessTimeId = @p0;

-- PROCEDURE QueueLoadAll
SELECT q.*, CASE WHEN instr(',' || @p0 || ',', ',ServerName,') > 0 THEN s.Name END AS ServerName,
    CASE WHEN instr(',' || @p0 || ',', ',PrintGroup,') > 0 THEN g.Name END AS PrintGroupName,
    CASE WHEN instr(',' || @p0 || ',', ',QuestionGroup,') > 0 THEN qg.name END AS QuestionGroupName,
    CASE WHEN instr(',' || @p0 || ',', ',PrinterDevice,') > 0 THEN q.printer_device_id END AS PrinterDeviceId
    FROM Queue q LEFT JOIN Server s ON s.Id = q.server_id LEFT JOIN PrintGroup g ON g.PrintGroupID = q.print_group_id
    LEFT JOIN QuestionGroup qg ON qg.id = q.question_group_id ORDER BY q.name;

-- PROCEDURE QueueMaintainTrustees
DELETE FROM QueueTrustee WHERE queue_id = @p0 AND user_id NOT IN (SELECT PRI_ID FROM Users);

-- PROCEDURE LoadQueueList
SELECT * FROM Queue WHERE id >= @p4 AND (@p0 = 0 OR id = @p0) AND (@p3 IS NULL OR instr(',' || @p3 || ',', ',' || id || ',') > 0)
    ORDER BY id LIMIT CASE WHEN @p1 > 0 THEN @p1 ELSE -1 END OFFSET @p2;

-- PROCEDURE GetQueueDataLogList
SELECT * FROM QueueDataLog WHERE id > @p4 AND (@p0 = 0 OR queue_id = @p0) AND (@p3 IS NULL OR device_name = @p3)
    ORDER BY id LIMIT CASE WHEN @p1 > 0 THEN @p1 ELSE -1 END OFFSET @p2;

-- PROCEDURE EnvironmentFetch
SELECT Id, Name, Description, NetworkLogon, NetworkPassword, Timestamp FROM Environment ORDER BY Name;

-- PROCEDURE EnvironmentCreate
INSERT INTO Environment (Name, Description, NetworkLogon, NetworkPassword, Timestamp)
    VALUES (@Name, @Description, @NetworkLogon, @NetworkPassword, randomblob(8));
SELECT Id, Name, Description, NetworkLogon, NetworkPassword, Timestamp FROM Environment WHERE Id = last_insert_rowid();

-- PROCEDURE EnvironmentUpdate
UPDATE Environment SET Name = @Name, Description = @Description, NetworkLogon = @NetworkLogon, NetworkPassword = @NetworkPassword,
    Timestamp = randomblob(8) WHERE Id = @Id AND Timestamp = @Timestamp;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;

-- PROCEDURE EnvironmentDelete
DELETE FROM PlatformStartupFile WHERE EnvironmentId = @Id;
DELETE FROM Environment WHERE Id = @Id;

-- PROCEDURE FetchPlatformStartupFiles
SELECT PlatformStartupFileID, EnvironmentId, PlatformID, FileName FROM PlatformStartupFile WHERE EnvironmentId = @p0 ORDER BY PlatformID;

-- PROCEDURE DeleteStartupFile
DELETE FROM PlatformStartupFile WHERE EnvironmentId = @p0 AND PlatformStartupFileID = @p1;

-- PROCEDURE DiscountRateFetch
SELECT CostDiscountID, CostDiscountID AS Id, Name FROM CostDiscount GROUP BY CostDiscountID ORDER BY Name;

-- PROCEDURE DiscountRateCreate
INSERT INTO CostDiscount (CostDiscountID, Name, UnitRangeStart, Rate)
    SELECT ifnull(max(CostDiscountID), 0) + 1, @Name, 0, 0 FROM CostDiscount;
SELECT CostDiscountID, CostDiscountID AS Id, Name FROM CostDiscount WHERE rowid = last_insert_rowid();

-- PROCEDURE DiscountRateUpdate
UPDATE CostDiscount SET Name = @Name WHERE CostDiscountID = @Id;

-- PROCEDURE DiscountRateDelete
DELETE FROM CostDiscount WHERE CostDiscountID = @Id;

-- PROCEDURE fetch import profile insert
SELECT randomblob(8) AS Timestamp;

-- PROCEDURE import profile insert
-- (@p7 runs the charging model's id, Incremental and OverwriteRates together, e.g. '3TrueFalse...' or 'TrueFalse...')
INSERT INTO ImportProfile (Name, ChargingModelId, Incremental, OverwriteRates, Timestamp)
    VALUES (@p5, nullif(CAST(@p7 AS INTEGER), 0), ltrim(@p7, '0123456789') LIKE 'True%',
        substr(ltrim(@p7, '0123456789'), CASE WHEN ltrim(@p7, '0123456789') LIKE 'True%' THEN 5 ELSE 6 END) LIKE 'True%', @p4);
SELECT last_insert_rowid() AS Id;

-- PROCEDURE import profile update
UPDATE ImportProfile SET Name = @p5, ChargingModelId = nullif(CAST(@p7 AS INTEGER), 0), Incremental = ltrim(@p7, '0123456789') LIKE 'True%',
    OverwriteRates = substr(ltrim(@p7, '0123456789'), CASE WHEN ltrim(@p7, '0123456789') LIKE 'True%' THEN 5 ELSE 6 END) LIKE 'True%',
    Timestamp = randomblob(8) WHERE ImportProfileId = @p1 AND Timestamp = @p4;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;

-- PROCEDURE import profile delete
DELETE FROM ImportProfileUnit WHERE ImportProfileId BETWEEN @p2 AND @p3;
DELETE FROM ImportProfile WHERE ImportProfileId BETWEEN @p2 AND @p3;

-- PROCEDURE import profile unit update
-- (@p1 the profile, @p2 active, @p3 number target, @p5 the unit, @p7 its settings)
INSERT OR REPLACE INTO ImportProfileUnit (ImportProfileId, Unit, IsActive, NumberTargetId, Settings) VALUES (@p1, @p5, @p2, @p3, @p7);

-- PROCEDURE fetch import profile unit data
SELECT ImportProfileId, Unit, IsActive, NumberTargetId, Settings FROM ImportProfileUnit WHERE ImportProfileId BETWEEN @p0 AND @p1 ORDER BY Unit;

-- PROCEDURE iScriptIns.Code
INSERT INTO Script (Name, Source, TimeStamp) VALUES (@Name, @Source, randomblob(8));

-- PROCEDURE uScript
UPDATE Script SET Name = @Name, Source = @Source, TimeStamp = randomblob(8) WHERE Id = @Id AND TimeStamp = @TimeStamp;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;

-- PROCEDURE dScriptDel.Code
DELETE FROM Script WHERE Id = @Id;

-- PROCEDURE GetJobAttributes
SELECT JobAttributeId, DisplayName, JobAttributeFlags, JobAttributeUses, Timestamp FROM JobAttribute ORDER BY DisplayName;

-- PROCEDURE GetJobCostMethodAttributes
SELECT JobAttributeId AS Id, DisplayName AS Name, PerJob AS Flags FROM JobAttribute WHERE PerJob = (@p0 = 1) ORDER BY JobAttributeId;

-- PROCEDURE GetGroupsForJobCostMethod
SELECT a.DisplayName AS attrName, c.Cost AS cost FROM JobCostAttributeCost c JOIN JobAttribute a ON a.JobAttributeId = c.AttributeId
    WHERE c.JobCostMethodId = @p0 AND c.GroupId IS NULL;

-- PROCEDURE GetPerAttributeCosts
SELECT c.AttributeId AS attrLookupId, a.DisplayName AS attrName, c.GroupId AS groupId, c.Cost AS cost
    FROM JobCostAttributeCost c JOIN JobAttribute a ON a.JobAttributeId = c.AttributeId WHERE c.JobCostMethodId = @p0 AND c.GroupId IS NOT NULL;

-- PROCEDURE BankExecuteSelect
-- (no id: the id a new bank gets, its row made by BankStore with its settings, so a refused bank leaves no row)
UPDATE Bank SET Status = @p1, Timestamp = randomblob(8) WHERE @p0 IS NOT NULL AND Id = @p0;
SELECT Id, Timestamp FROM Bank WHERE Id = @p0 UNION ALL
    SELECT Id, randomblob(8) FROM (SELECT ifnull(max(Id), 0) + 1 AS Id FROM Bank) WHERE @p0 IS NULL;

-- PROCEDURE RemovePrintProtect
UPDATE PrintJob SET PrintProtect = 0 WHERE Id = @p0;
SELECT remove_print_job(@p0) WHERE @p1;

-- PROCEDURE GetJobCost
SELECT ifnull((SELECT Cost FROM PrintJob WHERE Id = @p0), (SELECT Cost FROM PrintedJob WHERE Id = @p0)) AS JobCost,
    ifnull((SELECT CostCenterId FROM PrintJob WHERE Id = @p0), (SELECT CostCenterId FROM PrintedJob WHERE Id = @p0)) IS NOT NULL AS HasCostCenter;

-- PROCEDURE QuestionInsert
INSERT INTO Question (QuestionGroupId, Name, PrinterId, QuestionType, Enabled, AllowMultipleResponses, OrderedAnswers, ListItems,
    DefaultValue, MinimumValue, MaximumValue, OrderValue, Language, Timestamp)
    VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, randomblob(8));
SELECT * FROM Question WHERE Id = last_insert_rowid();

-- PROCEDURE DataExportProfileGet
SELECT Id, Name, ExportProfile, Timestamp FROM DataExportProfile WHERE @p0 IS NULL OR Id = @p0 ORDER BY Name;

-- PROCEDURE DataExportProfileCreate
INSERT INTO DataExportProfile (Name, ExportProfile, Timestamp) VALUES (@p0, @p1, randomblob(8));

-- PROCEDURE DataExportProfileUpdate
UPDATE DataExportProfile SET Name = @p1, ExportProfile = @p2, Timestamp = randomblob(8) WHERE Id = @p0 AND Timestamp = @p3;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;

-- PROCEDURE DataExportProfileDelete
DELETE FROM DataExportProfile WHERE Id = @p0;

-- PROCEDURE GetTransactionReportData
SELECT t.TRN_DATE AS transactionDate, ifnull(y.TYP_NAME, '') AS jobType, t.TRN_AMOUNT AS amount, t.TRN_USRID AS userId
    FROM Transactions t LEFT JOIN TransactionType y ON y.TYP_ID = t.TRN_TYPID WHERE t.TRN_DATE >= @p0 AND t.TRN_DATE <= @p1
    ORDER BY t.TRN_DATE DESC;

-- PROCEDURE sp_get_users
SELECT * FROM UserList WHERE {@whereClause} ORDER BY PRI_Username;

-- PROCEDURE User_CreditBalance
-- (a balance change is written as a transaction of its type: credit 6, debit 7, set balance 8, of the amount it changes, if any)
INSERT INTO Transactions (TRN_USRID, TRN_TYPID, TRN_DATE, TRN_AMOUNT, TRN_DESCRIPTION, type, user)
    SELECT * FROM (SELECT PUR_UserId, TYP_ID, datetime('now', 'localtime'), ((CASE WHEN @p2 > 0 THEN min(PUR_Balance + @p1, @p2) ELSE PUR_Balance + @p1 END)
        - PUR_Balance) / 100.0 AS amount, TYP_NAME, TYP_NAME, PRI_Username
        FROM Purse JOIN Users ON PRI_ID = PUR_UserId JOIN TransactionType ON TYP_ID = CASE WHEN @p1 < 0 THEN 7 ELSE 6 END
        WHERE PUR_ID = @p3 AND PUR_UserId = @p0) WHERE amount <> 0;
UPDATE Purse SET PUR_Balance = CASE WHEN @p2 > 0 THEN min(PUR_Balance + @p1, @p2) ELSE PUR_Balance + @p1 END
    WHERE PUR_ID = @p3 AND PUR_UserId = @p0;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;

-- PROCEDURE User_SetBalance
INSERT INTO Transactions (TRN_USRID, TRN_TYPID, TRN_DATE, TRN_AMOUNT, TRN_DESCRIPTION, type, user)
    SELECT PUR_UserId, TYP_ID, datetime('now', 'localtime'), (@p1 - PUR_Balance) / 100.0, TYP_NAME, TYP_NAME, PRI_Username
    FROM Purse JOIN Users ON PRI_ID = PUR_UserId JOIN TransactionType ON TYP_ID = 8 WHERE PUR_ID = @p2 AND PUR_UserId = @p0 AND PUR_Balance <> @p1;
UPDATE Purse SET PUR_Balance = @p1 WHERE PUR_ID = @p2 AND PUR_UserId = @p0;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;

-- PROCEDURE User_SetOfflineLimit
UPDATE Purse SET PUR_OfflineLimit = @p1 WHERE instr(',' || @p0 || ',', ',' || PUR_UserId || ',') > 0;

-- PROCEDURE User_UpdateBalance
INSERT INTO Transactions (TRN_USRID, TRN_TYPID, TRN_DATE, TRN_AMOUNT, TRN_DESCRIPTION, type, user)
    SELECT * FROM (SELECT PUR_UserId, TYP_ID, datetime('now', 'localtime'), CASE @p2 WHEN 0 THEN @p3 WHEN 1 THEN -@p3 ELSE @p3 - PUR_Balance END / 100.0 AS amount,
        TYP_NAME, TYP_NAME, PRI_Username FROM Purse JOIN Users ON PRI_ID = PUR_UserId JOIN TransactionType ON TYP_ID = 6 + min(@p2, 2)
        WHERE PUR_Label = @p1 AND instr(',' || @p0 || ',', ',' || PUR_UserId || ',') > 0)
    WHERE amount <> 0;
UPDATE Purse SET PUR_Balance = CASE @p2 WHEN 0 THEN PUR_Balance + @p3 WHEN 1 THEN PUR_Balance - @p3 ELSE @p3 END
    WHERE PUR_Label = @p1 AND instr(',' || @p0 || ',', ',' || PUR_UserId || ',') > 0;

-- PROCEDURE LicenceLimitUsage
SELECT ID, InUse FROM LicenceUsage WHERE @p0 IS NULL OR ID = @p0;

-- PROCEDURE proc_PrintGroupUpdatePrinterInsert
ALTER TABLE temp.PrintGroupUpdatePrinterInsert ADD COLUMN Inserted INTEGER NOT NULL DEFAULT 0;
UPDATE PrintGroupUpdatePrinterInsert SET Inserted = 1 WHERE PrinterId NOT IN (SELECT PrinterId FROM Printer);
INSERT INTO Printer (PrinterId, PrinterName) SELECT PrinterId, trim(PrinterName) FROM PrintGroupUpdatePrinterInsert WHERE Inserted = 1;

-- PROCEDURE UpdateQueue
UPDATE Queue SET name = @p1, server_id = @p2, def_cost_rule_id = @p3, hold_period = @p4, weight = @p5, printer_type = @p6, active = @p7,
    visible = @p8, timestamp = randomblob(8) WHERE id = @p0;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;

-- PROCEDURE usp_DeleteQueue
DELETE FROM QueueTrustee WHERE queue_id = @p0;
DELETE FROM Queue WHERE id = @p0;

-- PROCEDURE GetETSTcpipConfigs
-- (a station's columns as PSSCMEvritroStationsGet answers them, then the configuration's; its numbers are REAL, read as decimals)
SELECT c.TcpipConfigID AS Id, c.TcpipConfigName AS Name, '' AS Description, NULL AS Bank_Parent_Id, NULL AS AccessTime_Parent_Id,
    NULL AS PrintServer_Parent_Id, NULL AS SignUpServer_Parent_Id, 0 AS OperationType, 0 AS DefaultOperationType, c.TcpipConfigName AS ExternalName,
    t.StationIdentifier AS PCTerminalType, NULL AS InactivityTimeout,
    ifnull((SELECT group_concat(mfd_id, char(10)) FROM mfd_to_station WHERE station_id = c.TcpipConfigID), '') AS DBRelatedPrinters,
    CAST(c.TcpipConfigID AS REAL) AS TcpipConfigID, c.TcpipConfigName, CAST(c.TerminalType80 AS REAL) AS TerminalType80,
    CAST(c.StationType AS REAL) AS StationType, CAST(c.Temp AS REAL) AS Temp, c.Address, CAST(c.Port AS REAL) AS Port, c.Udf2, c.Attributes, c.Uuid
    FROM TcpipConfig c LEFT JOIN StationTerminalType t ON t.StationId = c.TcpipConfigID
    WHERE c.StationType = @p0 AND c.Temp = @p1 ORDER BY c.TcpipConfigName;

-- PROCEDURE CostCenter::Select
SELECT * FROM CostCenterRow WHERE "cost_centers.id" IN (SELECT id FROM cost_centers WHERE {@p0}) ORDER BY "cost_centers.name";

-- PROCEDURE CostCenter::Refresh
SELECT * FROM CostCenterRow WHERE "cost_centers.id" = @p0;

-- PROCEDURE CostCenter::Insert
INSERT INTO cost_centers (charging_model_id, category_id, name, description, active, user_constraint_id, child_constraint_id,
    grant_constraint_id, user_group_constraint_id, grant_applied, grant_amount, rate_id, time_stamp)
    VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, ifnull(@p10, 0), @p11, randomblob(8));
SELECT * FROM CostCenterRow WHERE "cost_centers.id" = last_insert_rowid();

-- PROCEDURE CostCenter::Update
UPDATE cost_centers SET category_id = @p1, charging_model_id = @p2, name = @p3, description = @p4, active = @p5, user_constraint_id = @p6,
    child_constraint_id = @p7, grant_constraint_id = @p8, user_group_constraint_id = @p9, grant_applied = @p10, grant_amount = ifnull(@p11, 0),
    rate_id = @p12, time_stamp = randomblob(8) WHERE id = @p0 AND time_stamp = @p14;
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;
SELECT * FROM CostCenterRow WHERE "cost_centers.id" = @p0;

-- PROCEDURE CostCenter::Delete
DELETE FROM cost_center_users WHERE cost_center_id = @p0;
DELETE FROM cost_centers WHERE id = @p0;

-- PROCEDURE CostCenter::ResetUserQuota
UPDATE cost_centers SET total_charged = CASE WHEN @p1 THEN 0 ELSE total_charged END, time_stamp = randomblob(8) WHERE id = @p0;
UPDATE cost_center_users SET usage = CASE WHEN @p2 THEN 0 ELSE usage END, quota = CASE WHEN @p3 THEN @p4 ELSE quota END WHERE cost_center_id = @p0;

-- PROCEDURE UPSGrantReset
UPDATE cost_center_users SET usage = 0,
    tuition_quota = CASE WHEN @p4 THEN @p3 WHEN @p2 THEN ifnull(tuition_quota, 0) ELSE tuition_quota END,
    technology_quota = CASE WHEN @p6 THEN @p5 WHEN @p2 THEN ifnull(technology_quota, 0) ELSE technology_quota END,
    quota = CASE WHEN @p8 THEN @p7 WHEN @p2 THEN ifnull(quota, 0) ELSE quota END,
    renew_date = CASE WHEN @p10 THEN @p11 ELSE renew_date END
    WHERE cost_center_id = ifnull(@p9, @p0) AND (NOT @p1 OR usage > 0);

-- PROCEDURE UPSGrantResetUsersSelected
SELECT user_id AS id, quota, usage FROM cost_center_users
    WHERE cost_center_id = @p0 AND instr(',' || @p1 || ',', ',' || user_id || ',') > 0;

-- PROCEDURE CCostCenterSelectGlyphFilter
SELECT id, name FROM cost_centers WHERE @p0 IS NULL OR id <> @p0 ORDER BY name;

-- PROCEDURE AdminGetObjects
SELECT * FROM AdminObject WHERE instr(',' || @p0 || ',', ',' || ObjectID || ',') > 0;

-- PROCEDURE GetAllChildren
SELECT * FROM AdminObject WHERE ParentID = @p0;

-- PROCEDURE AdminPropGet
SELECT Value FROM AdminProperty WHERE ObjectId = @p0 AND PropId = @p1;

-- PROCEDURE AdminPropSet
INSERT OR REPLACE INTO AdminProperty (ObjectId, PropId, Value) VALUES (@p0, @p1, @p2);

-- PROCEDURE DbSetCatChargeRates
UPDATE Category SET RTE_ChargingModel = @p1, RTE_Rate = @p2 WHERE ChargeID = @p0;

-- PROCEDURE DbGetMultiConstraintTempTable
INSERT INTO TempRows (TempId, TableName, RelationType) SELECT ifnull(max(TempId), 0) + 1, @p1, @p2 FROM TempRows;
SELECT max(TempId) FROM TempRows;

-- PROCEDURE Purse_Fetch
SELECT PUR_ID AS Id, PUR_Label AS PGID FROM Purse WHERE @p0 IS NULL OR PUR_ID = @p0;

-- PROCEDURE PurseGroup_Fetch
SELECT Id, Name, Type FROM PurseGroup;

-- PROCEDURE SignupModule@UpdatePrintSignupPlugins
INSERT OR REPLACE INTO ModulePlugins (Kind, Id, Plugins) VALUES ('PrintSignup', @dwID, @dwPluginsEnum);

-- PROCEDURE GetPrintSignupPlugins
SELECT Id, Plugins FROM ModulePlugins WHERE Kind = 'PrintSignup' AND Id = @dwID;

-- PROCEDURE SignupModule@UpdatePaymentDevicePlugins
INSERT OR REPLACE INTO ModulePlugins (Kind, Id, Plugins) VALUES ('PaymentDevice', @dwID, @dwPluginsEnum);

-- PROCEDURE GetPaymentDevicePlugins
SELECT Id, Plugins FROM ModulePlugins WHERE Kind = 'PaymentDevice' AND Id = @dwID;

-- PROCEDURE EdiModule@UpdateEdiServicePlugins
INSERT OR REPLACE INTO ModulePlugins (Kind, Id, Plugins) VALUES ('EdiService', @dwID, @dwPluginsEnum);

-- PROCEDURE GetEdiServicePlugins
SELECT Id, Plugins FROM ModulePlugins WHERE Kind = 'EdiService' AND Id = @dwID;

-- PROCEDURE PSRemoveServer
DELETE FROM Server WHERE Id = @dwServerID;
SELECT NULL AS vbEncrypted, CASE WHEN changes() > 0 THEN 0 ELSE 1 END AS nResult,
    CASE WHEN changes() > 0 THEN '' ELSE 'No server ' || @dwServerID END AS szMessage;

-- PROCEDURE DbGetOCSMasterData
SELECT MainDatabaseId, (SELECT category_id FROM cost_centers WHERE id = MainDatabaseId) AS MainDatabaseFolderId,
    DummyId, (SELECT category_id FROM cost_centers WHERE id = DummyId) AS DummyFolderId, CRSMappedCostCenterId
    FROM OcsMasterData WHERE Type = @p0;

-- PROCEDURE DbUpdateChargingModelRuleSetNames
UPDATE RuleSet SET ChargingModelName = @p1 WHERE ChargingModelName = @p0;

-- PROCEDURE DbUpdateChargingModelNameInPrintEvents
UPDATE PrintEvent SET ChargingModelName = @p1 WHERE ChargingModelName = @p0;

-- PROCEDURE ConstraintPopulateTemp
INSERT INTO TempRows (TempId, Item) SELECT @p0, Item FROM TempRows WHERE TempId = @p2 AND Item IS NOT NULL AND @p2 <> @p0;

-- PROCEDURE ConstraintSelected
SELECT CAST(Item AS INTEGER) AS id FROM TempRows WHERE TempId = @p0 AND Item IS NOT NULL;

-- PROCEDURE ConstraintCreate
INSERT INTO TempRows (TempId, Item) SELECT @p0, @p3 WHERE NOT EXISTS (SELECT 1 FROM TempRows WHERE TempId = @p0 AND Item = @p3);

-- PROCEDURE ConstraintDelete
DELETE FROM TempRows WHERE TempId = @p0 AND Item = @p1;

-- PROCEDURE ConstraintClearSelected
DELETE FROM TempRows WHERE TempId = @p0 AND Item IS NOT NULL;

-- PROCEDURE ConstraintSelectGroups
SELECT USERGROUP AS groupId, NAME AS "groups.name", 0 AS "groups.constraints.maximumReservationsPerDay",
    0 AS "groups.constraints.maximumUseTimePerDay" FROM USERGROUP
    WHERE EXISTS (SELECT 1 FROM TempRows WHERE TempId = @p0 AND Item = USERGROUP) = (@p1 = 0) ORDER BY NAME;

-- PROCEDURE ConstraintSelectCostCenters
SELECT cost_centers.id AS costCentreId, m.ChargingModelName AS "cost_centers.chargingModel", cost_centers.name AS "cost_centers.name",
    cost_centers.description AS "cost_centers.description", cost_centers.active AS "cost_centers.active", g.ChargeName AS "categories.name"
    FROM cost_centers LEFT JOIN ChargingModel m ON m.ChargingModelID = cost_centers.charging_model_id
    LEFT JOIN Category g ON g.ChargeID = cost_centers.category_id
    WHERE EXISTS (SELECT 1 FROM TempRows WHERE TempId = @p0 AND Item = cost_centers.id) = (@p1 = 0) AND cost_centers.id <> ifnull(@p3, -1)
    AND {@p5} ORDER BY "cost_centers.chargingModel", "categories.name", "cost_centers.name";

-- PROCEDURE UserLogonWithRights
SELECT CASE WHEN l.Username IS NULL OR upper(l.PasswordHash) <> upper(@p1) THEN 0
    WHEN l.AccessLevel = @p2 THEN 2 WHEN l.AccessLevel = 'Power User' THEN 3 ELSE 1 END AS Result
    FROM (SELECT 1) LEFT JOIN UserLogon l ON l.Username = @p0;

-- PROCEDURE sp_insert_user
INSERT INTO Users (PRI_Username, LastName, FirstNames, Alias, Password, CardId, Active, DBAccessLevel, DBGroupID, DBDiscountRate,
    billing_option, Comment, Custom1, Custom2, Address, Phone, Email, discount_pays, discount_tuition, timestamp)
    VALUES (ifnull(nullif(@logon_id, ''), '#' || randomblob(8)), @last_name, @first_names, @user_alias, @password, CAST(@card_id AS TEXT),
    ifnull(@active, 1), ifnull(@role_id, 0), ifnull(@group_id, 0), ifnull(@discount_id, 0), ifnull(@billing_option, 0), @comment, @custom1,
    @custom2, @address, @phone, @email, ifnull(@discount_pays, 0), ifnull(@discount_tuition, 0), randomblob(8));
UPDATE Users SET PRI_Username = 'UA' || PRI_ID WHERE PRI_ID = last_insert_rowid() AND ifnull(@logon_id, '') = '';
CREATE TEMP TABLE NewUser AS SELECT max(PRI_ID) AS Id FROM Users;
INSERT INTO Purse (PUR_UserId, PUR_Label, PUR_Balance, PUR_OfflineLimit)
    SELECT Id, 1, round(ifnull(@technology_purse, 0) * 100), round(ifnull(@offline_limit, 0) * 100) FROM NewUser
    UNION ALL SELECT Id, 2, round(ifnull(@tuition_purse, 0) * 100), round(ifnull(@offline_limit, 0) * 100) FROM NewUser
    UNION ALL SELECT Id, 3, round(ifnull(@user_purse, 0) * 100), round(ifnull(@offline_limit, 0) * 100) FROM NewUser;
UPDATE Users SET PRI_PurID = (SELECT min(PUR_ID) FROM Purse WHERE PUR_UserId = Users.PRI_ID) WHERE PRI_ID = (SELECT Id FROM NewUser);
SELECT PRI_ID AS user_id, PRI_Username AS user_name FROM Users WHERE PRI_ID = (SELECT Id FROM NewUser);
DROP TABLE NewUser;

-- PROCEDURE sp_get_role_allow_delegates
SELECT Id AS id, CASE WHEN Id IS NULL THEN 'Unknown role' END AS error, zeroblob(0) AS timestamp, NULL AS reason, NULL AS user
    FROM (SELECT 1) LEFT JOIN Role ON Id = @role_id;
SELECT Id, Name, Flags FROM Role WHERE Id = @role_id;
SELECT DISTINCT PrivilegeId AS privilege_id FROM ManagementZonePrivileges WHERE RoleId = @role_id;

-- PROCEDURE sp_update_user_access_level
UPDATE Users SET DBAccessLevel = @role_id, timestamp = randomblob(8) WHERE PRI_ID = @user_id;

-- PROCEDURE sp_update_user_access_level_fixup
SELECT DISTINCT pu.PrivilegeId AS privilege_id, 0 AS denied FROM ManagementZonePrivileges pu JOIN Users u ON u.DBAccessLevel = pu.RoleId
    WHERE u.PRI_ID = @user_id;

-- PROCEDURE sp_update_user_group
UPDATE Users SET DBGroupID = @group_id, timestamp = randomblob(8) WHERE PRI_ID = @user_id;

-- PROCEDURE sp_update_user_discount
UPDATE Users SET DBDiscountRate = max(@discount_id, 0), timestamp = randomblob(8) WHERE PRI_ID = @user_id;

-- PROCEDURE sp_update_user_discount_hierarchy
UPDATE Users SET discount_pays = CASE @column_name WHEN 'discount_pays' THEN @value ELSE discount_pays END,
    discount_tuition = CASE @column_name WHEN 'discount_tuition' THEN @value ELSE discount_tuition END
    WHERE PRI_ID = @row_id AND @table_name = 'tbl_user';

-- PROCEDURE sp_update_user_computer_constraint
DELETE FROM UserCostCenterConstraint WHERE user_id = @user_id AND @cost_center_id IS NULL;
INSERT OR IGNORE INTO UserCostCenterConstraint (user_id, cost_center_id) SELECT @user_id, @cost_center_id WHERE @cost_center_id IS NOT NULL;

-- PROCEDURE sp_get_user_constrained_payment_locations
SELECT a.cost_center_id AS computer_domain_id FROM UserCostCenterConstraint a WHERE a.user_id = @user_id AND ifnull(@is_constrained, 1) <> 0;

-- PROCEDURE sp_user_balance
SELECT ifnull(sum(CASE PUR_Label WHEN 1 THEN PUR_Balance END), 0) / 100.0 AS technology_purse,
    ifnull(sum(CASE PUR_Label WHEN 2 THEN PUR_Balance END), 0) / 100.0 AS tuition_purse,
    ifnull(sum(CASE PUR_Label WHEN 3 THEN PUR_Balance END), 0) / 100.0 AS user_purse FROM Purse WHERE PUR_UserId = @user_id;

-- PROCEDURE sp_get_user_outstanding
SELECT t.TRN_TYPID AS oper_type, t.TRN_DATE AS closure_stamp, t.TRN_AMOUNT AS amount FROM Transactions t
    JOIN offline_transaction o ON o.transaction_id = t.TRN_ID WHERE t.TRN_USRID = @user_id AND t.server_id IS NULL ORDER BY t.TRN_DATE;
SELECT t.TRN_TYPID AS oper_type, t.TRN_DATE AS closure_stamp, t.TRN_AMOUNT AS amount, t.server_id FROM Transactions t
    JOIN offline_transaction o ON o.transaction_id = t.TRN_ID WHERE t.TRN_USRID = @user_id AND t.server_id IS NOT NULL ORDER BY t.TRN_DATE;

-- PROCEDURE sp_get_user_server_outstanding
SELECT t.server_id, count(*) AS count, sum(t.TRN_AMOUNT) AS amount FROM Transactions t JOIN offline_transaction o ON o.transaction_id = t.TRN_ID
    WHERE t.TRN_USRID = @user_id AND t.server_id IS NOT NULL GROUP BY t.server_id;

-- PROCEDURE sp_active_servers_user_params_update
SELECT s.Id AS server_id, u.PRI_ID AS user_id FROM Server s JOIN Users u ON u.PRI_ID = @user_id WHERE s.Status = 1;

-- PROCEDURE fetch import profile data
-- (replaces the one above: adds the columns ImportProfile.Populate reads, ImportProfileName and ChargingModelId)
SELECT ImportProfileId, ImportProfileId AS Id, Name, Name AS ImportProfileName, ChargingModelId, ChargingModelId AS DBChargingModelId,
    Incremental, OverwriteRates, Timestamp
    FROM ImportProfile WHERE @p0 = 0 OR ImportProfileId BETWEEN @p0 AND @p1 ORDER BY Name;

-- PROCEDURE ResourceUsageSelect
-- (a user's usage, @p0 = 'Search', @p1 = the user's id: the transactions per description; computers keep no usage here)
SELECT MIN(TRN_ID) AS Id, TRN_DESCRIPTION AS Resource, TRN_DESCRIPTION AS DisplayName, COUNT(*) AS NumJobs, COUNT(*) AS NumUnits,
    SUM(TRN_AMOUNT) AS Amount FROM Transactions WHERE @p0 = 'Search' AND TRN_USRID = @p1 GROUP BY TRN_DESCRIPTION;

-- PROCEDURE ComputerTypeGetList
SELECT ComputerTypeID, Name, BranchID, Description, EnvironmentID AS Id, MaximumNormalReservationDuration,
    MinimumNormalReservationDuration, MaximumStandbyReservationDuration, MinimumStandbyReservationDuration,
    RequiresCustomStartupFile, SecurityWindowButtons, AlternativeComputerTypeIDList, Timestamp
    FROM ComputerType WHERE @ComputerTypeID IS NULL OR ComputerTypeID = @ComputerTypeID ORDER BY Name;

-- PROCEDURE ComputerTypeCreate
INSERT INTO ComputerType (Name, BranchID, Description, EnvironmentID, MaximumNormalReservationDuration, MinimumNormalReservationDuration,
    MaximumStandbyReservationDuration, MinimumStandbyReservationDuration, RequiresCustomStartupFile, AllowUsersMask,
    AlternativeComputerTypeIDList, SecurityWindowButtons, Timestamp)
    VALUES (@ComputerTypeName, @BranchID, @Description, @EnvironmentID, @MaximumNormalReservationDuration, @MinimumNormalReservationDuration,
    @MaximumStandbyReservationDuration, @MinimumStandbyReservationDuration, ifnull(@RequiresCustomStartupFile, 0), @AllowUsersMask,
    @AlternativeComputerTypeIDList, ifnull(@SecurityWindowButtons, 0), randomblob(8));
SELECT last_insert_rowid() AS "@TempID";

-- PROCEDURE ComputerTypeUpdate
UPDATE ComputerType SET Name = @ComputerTypeName, BranchID = @BranchID, Description = @Description, EnvironmentID = @EnvironmentID,
    MaximumNormalReservationDuration = @MaximumNormalReservationDuration, MinimumNormalReservationDuration = @MinimumNormalReservationDuration,
    MaximumStandbyReservationDuration = @MaximumStandbyReservationDuration, MinimumStandbyReservationDuration = @MinimumStandbyReservationDuration,
    RequiresCustomStartupFile = ifnull(@RequiresCustomStartupFile, 0), AllowUsersMask = @AllowUsersMask,
    AlternativeComputerTypeIDList = @AlternativeComputerTypeIDList, SecurityWindowButtons = ifnull(@SecurityWindowButtons, 0),
    Timestamp = randomblob(8) WHERE ComputerTypeID = @ComputerTypeID;

-- PROCEDURE ComputerTypeDelete
DELETE FROM ComputerType WHERE ComputerTypeID = @ComputerTypeID;

-- PROCEDURE sp_update_user
UPDATE Users SET PRI_Username = ifnull(nullif(@logon_id, ''), PRI_Username), Alias = @user_alias, Password = @password,
    LastName = @last_name, FirstNames = @first_names, CardId = CAST(@card_id AS TEXT), Active = ifnull(@active, Active),
    Comment = @comment, Custom1 = @custom1, Custom2 = @custom2, Address = @address, Phone = @phone, Email = @email,
    timestamp = randomblob(8)
    WHERE PRI_ID = @user_id;

-- PROCEDURE sp_delete_user
DELETE FROM Purse WHERE PUR_UserId = @user_id;
DELETE FROM Users WHERE PRI_ID = @user_id;

-- ComputerGroup.Update clears its timestamp before it calls this, so a null timestamp updates without the check
-- (this block replaces the UPDFULLCOMPUTERGROUP above: the last block of a name is the one the stand-in runs).
-- PROCEDURE UPDFULLCOMPUTERGROUP
UPDATE COMPUTERGROUPS SET COMPUTERGROUP = @COMPUTERGROUP, BRANCH = @BRANCH, ACCESSTIME = @ACCESSTIME, HOLIDAYGROUP = @HOLIDAYGROUP,
    ALLOWSTANDALONE = @ALLOWSTANDALONE, CANEXTEND = @CANEXTEND, DESCRIPTION = @DESCRIPTION, STARTUPNOTICE = @STARTUPNOTICE,
    REBOOTONLOGOFF = @REBOOTONLOGOFF, RESERVATIONTYPE = @RESERVATIONTYPE, EXPRESSRESERVATION = @EXPRESSRESERVATION,
    SHOWEXPRESSINFO = @SHOWEXPRESSINFO, POWEROFF = @POWEROFF, SHOWLIBRARIANLOGON = @SHOWLIBRARIANLOGON, TIMESTAMP = randomblob(8)
    WHERE ID = @ID AND (@TIMESTAMP IS NULL OR TIMESTAMP = @TIMESTAMP);
INSERT INTO RecordChanged SELECT 1 WHERE changes() = 0;
DELETE FROM RELCOMPUTERGROUPSTOUSERGROUPS WHERE COMPUTERGROUPID = @ID AND @BRANCH_TEMP_ID IS NOT NULL;
INSERT INTO RELCOMPUTERGROUPSTOUSERGROUPS (COMPUTERGROUPID, USERGROUPID) SELECT @ID, Item FROM TempRows WHERE TempId = @BRANCH_TEMP_ID;
DELETE FROM PROMPTVALUES WHERE COMPUTERGROUPID = @ID AND (@LIMITPROMPT_TEMP_ID IS NOT NULL OR @ADDINFOPROMPT_TEMP_ID IS NOT NULL);
INSERT INTO PROMPTVALUES (COMPUTERGROUPID, PROMPTID) SELECT @ID, Item FROM TempRows WHERE TempId IN (@LIMITPROMPT_TEMP_ID, @ADDINFOPROMPT_TEMP_ID);
DELETE FROM TempRows WHERE TempId IN (@BRANCH_TEMP_ID, @LIMITPROMPT_TEMP_ID, @ADDINFOPROMPT_TEMP_ID);

-- PROCEDURE admin_Branch_s0
SELECT Id, Name, Description, SignupServer, Timestamp FROM Branch ORDER BY Name;

-- PROCEDURE admin_Branch_S1
SELECT Id, Name, Description, SignupServer, Timestamp FROM Branch WHERE Id = @Id;

-- PROCEDURE admin_Branch_I1
INSERT INTO Branch (Name, Description, SignupServer, Timestamp) VALUES (@Name, ifnull(@Description, ''), @SignupServer, randomblob(8));
SELECT Id, Name, Description, SignupServer, Timestamp FROM Branch WHERE Id = last_insert_rowid();

-- PROCEDURE admin_Branch_U1
UPDATE Branch SET Name = @Name, Description = ifnull(@Description, ''), SignupServer = @SignupServer, Timestamp = randomblob(8)
    WHERE Id = @Id AND (@TimestampOrg IS NULL OR Timestamp = @TimestampOrg);

-- PROCEDURE admin_Branch_D2
DELETE FROM Branch WHERE Id = @Id AND (@TimestampOrg IS NULL OR Timestamp = @TimestampOrg);

-- PROCEDURE BankStore
INSERT INTO Bank (Id, Timestamp) SELECT @Id, randomblob(8) WHERE NOT EXISTS (SELECT 1 FROM Bank WHERE Id = @Id);
UPDATE Bank SET Name = @Name, SourceOfIdentification = @SourceOfIdentification, SourceOfPayment = @SourceOfPayment,
    CanTransferFunds = @CanTransferFunds, Plugins = @Plugins, LogonIdAndPassword = @LogonIdAndPassword, TryBlankPassword = @TryBlankPassword,
    PasswordRequired = @PasswordRequired, GuestCardTypes = @GuestCardTypes, MaskLogonEntry = @MaskLogonEntry,
    AutomaticCardRegistration = @AutomaticCardRegistration, CardSwipe = @CardSwipe WHERE Id = @Id;

-- PROCEDURE QueueLoadAll
-- (replaces the one above: adds the columns Queue.Populate reads, PrintServerName, PrintGroup, QuestionGroupName and CustomDriver,
-- and the queue's server id under the name the device list (Device, a row of the queue table) gives it, server)
SELECT q.*, q.server_id AS server, CASE WHEN instr(',' || @p0 || ',', ',ServerName,') > 0 THEN s.Name END AS ServerName,
    CASE WHEN instr(',' || @p0 || ',', ',PrintGroup,') > 0 THEN g.Name END AS PrintGroupName,
    CASE WHEN instr(',' || @p0 || ',', ',PrinterDevice,') > 0 THEN q.printer_device_id END AS PrinterDeviceId,
    ifnull(s.Name, '') AS PrintServerName, ifnull(q.print_group_id, 0) AS PrintGroup, ifnull(qg.name, '') AS QuestionGroupName,
    0 AS CustomDriver
    FROM Queue q LEFT JOIN Server s ON s.Id = q.server_id LEFT JOIN PrintGroup g ON g.PrintGroupID = q.print_group_id
    LEFT JOIN QuestionGroup qg ON qg.id = q.question_group_id ORDER BY q.name;

-- PROCEDURE proc_PrintGroupGetQueues
SELECT q.*, s.Name AS ServerName, g.Name AS PrintGroupName, qg.name AS QuestionGroupName, q.printer_device_id AS PrinterDeviceId
    FROM Queue q LEFT JOIN Server s ON s.Id = q.server_id LEFT JOIN PrintGroup g ON g.PrintGroupID = q.print_group_id
    LEFT JOIN QuestionGroup qg ON qg.id = q.question_group_id
    WHERE instr('#' || (SELECT Queues FROM PrintGroup WHERE PrintGroupID = @p0) || '#', '#' || q.id || '#') > 0 ORDER BY q.name;

-- PROCEDURE proc_PrintGroupGetPrinterByPrintGroup
SELECT * FROM ControlledDevice
    WHERE instr('#' || (SELECT Printers FROM PrintGroup WHERE PrintGroupID = @p0) || '#', '#' || Id || '#') > 0 ORDER BY Name;

-- PROCEDURE proc_PrintGroupGetQueues
-- (replaces the one above: the columns Queue.Populate reads, as QueueLoadAll gives them)
SELECT q.*, s.Name AS ServerName, g.Name AS PrintGroupName, q.printer_device_id AS PrinterDeviceId,
    ifnull(s.Name, '') AS PrintServerName, ifnull(q.print_group_id, 0) AS PrintGroup, ifnull(qg.name, '') AS QuestionGroupName,
    0 AS CustomDriver
    FROM Queue q LEFT JOIN Server s ON s.Id = q.server_id LEFT JOIN PrintGroup g ON g.PrintGroupID = q.print_group_id
    LEFT JOIN QuestionGroup qg ON qg.id = q.question_group_id
    WHERE instr('#' || (SELECT Queues FROM PrintGroup WHERE PrintGroupID = @p0) || '#', '#' || q.id || '#') > 0 ORDER BY q.name;

-- PROCEDURE DiscountRateFetch
SELECT CostDiscountID, CostDiscountID AS Id, Name,
    (SELECT group_concat(b.UnitRangeStart || ':' || b.Rate, ';') FROM CostDiscount b
     WHERE b.CostDiscountID = d.CostDiscountID AND b.UnitRangeStart > 0) AS RateBreaks
FROM CostDiscount d WHERE UnitRangeStart = 0 ORDER BY Name;

-- PROCEDURE DiscountRateUpdate
UPDATE CostDiscount SET Name = @Name WHERE CostDiscountID = @Id;
DELETE FROM CostDiscount WHERE CostDiscountID = @Id AND UnitRangeStart > 0;
WITH RECURSIVE split(rest, item) AS (SELECT ifnull(@RateBreaks, '') || ';', NULL
    UNION ALL SELECT substr(rest, instr(rest, ';') + 1), substr(rest, 1, instr(rest, ';') - 1) FROM split WHERE rest <> '')
INSERT INTO CostDiscount (CostDiscountID, Name, UnitRangeStart, Rate)
    SELECT @Id, @Name, CAST(substr(item, 1, instr(item, ':') - 1) AS INTEGER), CAST(substr(item, instr(item, ':') + 1) AS REAL)
    FROM split WHERE item <> '';

-- PROCEDURE ResourceObjectPopulate
SELECT t.id, t.ccontextobjectresource_id, t.name, t.pckaging_folder, t.install_order, t.module_flags, t.x64_flags, t.x64_filename,
    t.x86_flags, t.x86_filename, ifnull(t.spoolq_id, 0) AS spoolq_id, ifnull(t.module_type, 0) AS module_type, t.timestamp
    FROM CUSTOMMODULETABLE t WHERE @p5 = 1 AND ({@p11}) ORDER BY t.install_order, t.name;

-- PROCEDURE DataChangeSerialize
INSERT INTO DataChange (TypeName) VALUES (@p0);

-- PROCEDURE DataChangeObjects
SELECT Id, TypeName, ChangedAt FROM DataChange ORDER BY Id;
