-- Schema of the PSCom server stand-in's database (SQLite): the tables and views the console's SQL names, in their
-- plainest form. Identity columns are INTEGER PRIMARY KEY; row versions are BLOB "timestamp" columns.
CREATE TABLE PSACCESSTIME (AccessTimeId INTEGER PRIMARY KEY, Name TEXT NOT NULL UNIQUE, TimeTable TEXT,
    TimeTableDay INTEGER, TimeTableStart INTEGER, TimeTableEnd INTEGER, CreatedBy TEXT, ModifiedBy TEXT);

CREATE TABLE CUSTOMMODULETABLE (id INTEGER PRIMARY KEY, ccontextobjectresource_id INTEGER, creationdate DATETIME,
    lastupdated DATETIME, name TEXT NOT NULL, pckaging_folder TEXT, module_flags INTEGER NOT NULL DEFAULT 0,
    spoolq_id INTEGER, system_id INTEGER, module_type INTEGER, x64_flags INTEGER NOT NULL DEFAULT 0, x64_filename TEXT,
    x64_hash TEXT, x86_flags INTEGER NOT NULL DEFAULT 0, x86_filename TEXT, x86_hash TEXT, install_order INTEGER,
    version INTEGER NOT NULL DEFAULT 1, timestamp BLOB);
CREATE TABLE ResourceObject (Id INTEGER PRIMARY KEY, ParentId INTEGER, ResourceType INTEGER, ContextObjectId INTEGER);
INSERT INTO ResourceObject (Id, ParentId, ResourceType) VALUES (1, NULL, 0);

CREATE TABLE ReleaseStation (Id INTEGER PRIMARY KEY, StationId INTEGER, BankId INTEGER, ManagementZoneId INTEGER);
-- The PC release stations (the EDI ones are TcpipConfig rows) and the terminal type each station runs.
CREATE TABLE EvritroStation (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL UNIQUE, Description TEXT NOT NULL DEFAULT '', BankId INTEGER,
    AccessTimeId INTEGER, PrintServerId INTEGER, SignUpServerId INTEGER, OperationType INTEGER NOT NULL DEFAULT 0,
    DefaultOperationType INTEGER NOT NULL DEFAULT 0, ExternalName TEXT NOT NULL DEFAULT '', InactivityTimeout INTEGER,
    Accounting BOOLEAN NOT NULL DEFAULT 0, AutoTrack BOOLEAN NOT NULL DEFAULT 0, SendToViewer BOOLEAN NOT NULL DEFAULT 0);
CREATE TABLE StationTerminalType (StationId INTEGER PRIMARY KEY, StationIdentifier TEXT, PSI TEXT);

CREATE TABLE Server (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL UNIQUE, Description TEXT, Status INTEGER NOT NULL DEFAULT 0, Timestamp BLOB,
    hostname AS (Name));
CREATE TABLE Alerts (Id INTEGER PRIMARY KEY, Server INTEGER, ServiceId INTEGER, Severity INTEGER, error_code INTEGER, message TEXT,
    username TEXT, client TEXT, operation TEXT, item TEXT, time DATETIME DEFAULT CURRENT_TIMESTAMP,
    Created DATETIME DEFAULT CURRENT_TIMESTAMP, Timestamp BLOB,
    -- what the archive writes of an alert: when it was raised and received, how often, and when it was sent on
    DatePrinted AS (time), Received AS (Created), ServiceType AS (ServiceId), Note AS (message), MessageId AS (error_code), SpoolId AS (item),
    Occurrences INTEGER NOT NULL DEFAULT 1, AlertSent DATETIME, FollowupSent DATETIME, ReportSent DATETIME, LastAlertSent DATETIME,
    LastFollowupSent DATETIME, "Alert Sent" AS (ifnull(AlertSent, '')), "Followup Sent" AS (ifnull(FollowupSent, '')),
    "Report Sent" AS (ifnull(ReportSent, '')), "Last Alert Sent" AS (ifnull(LastAlertSent, '')), "Last Followup Sent" AS (ifnull(LastFollowupSent, '')));
CREATE TABLE AlertServices (Id INTEGER PRIMARY KEY, name TEXT);
CREATE TABLE AlertSeverity (Id INTEGER PRIMARY KEY, name TEXT);

CREATE TABLE COMPUTERGROUPS (ID INTEGER PRIMARY KEY, COMPUTERGROUP TEXT NOT NULL UNIQUE, BRANCH INTEGER, DESCRIPTION TEXT,
    ACCESSTIME INTEGER, HOLIDAYGROUP INTEGER, ALLOWSTANDALONE BOOLEAN NOT NULL DEFAULT 0, CANEXTEND BOOLEAN NOT NULL DEFAULT 0,
    STARTUPNOTICE INTEGER, REBOOTONLOGOFF BOOLEAN NOT NULL DEFAULT 0, RESERVATIONTYPE INTEGER NOT NULL DEFAULT 0,
    EXPRESSRESERVATION BOOLEAN NOT NULL DEFAULT 0, SHOWEXPRESSINFO BOOLEAN NOT NULL DEFAULT 0, POWEROFF INTEGER,
    SHOWLIBRARIANLOGON BOOLEAN NOT NULL DEFAULT 0, TIMESTAMP BLOB);
-- A computer group's user groups; a computer group reads them by its security principal's name ('sp_' and its id).
CREATE TABLE RELCOMPUTERGROUPSTOUSERGROUPS (ID INTEGER PRIMARY KEY, COMPUTERGROUPID INTEGER, USERGROUPID INTEGER, PERMISSION INTEGER,
    COMPUTERGROUP TEXT AS ('sp_' || COMPUTERGROUPID), USERGROUP INTEGER AS (USERGROUPID));
CREATE TABLE RELCOMPUTERGROUPSTODISCOUNTS (ID INTEGER PRIMARY KEY, COMPUTERGROUPID INTEGER, DISCOUNTID INTEGER);
CREATE TABLE PROMPTVALUES (ID INTEGER PRIMARY KEY, COMPUTERGROUPID INTEGER, PROMPTID INTEGER, VALUE TEXT);

CREATE TABLE pmserver (Id INTEGER PRIMARY KEY, Name TEXT, Timeformat_id INTEGER);
CREATE TABLE optable (Optable_id INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE foreign_type (id INTEGER PRIMARY KEY, name TEXT);
CREATE TABLE opts (Id INTEGER PRIMARY KEY, Optable_id INTEGER, Foreign_id INTEGER, Foreign_type_id INTEGER, opts_42 TEXT, opts_43 TEXT);
INSERT INTO optable (Name) VALUES ('MFP');
INSERT INTO foreign_type (name) VALUES ('PMServer');
CREATE TABLE mfd_to_plugin (mfd_id INTEGER, Plugin_id INTEGER, Script_id INTEGER);
CREATE TABLE mfd_to_station (mfd_id INTEGER, station_id INTEGER);
CREATE TABLE timeperiod (Id INTEGER, Day INTEGER, StartMinute INTEGER, EndMinute INTEGER);
CREATE TABLE to_station (Station_id INTEGER, Time_id INTEGER);
CREATE TABLE doc_queue (queue_id INTEGER PRIMARY KEY, name TEXT);

CREATE TABLE package (id INTEGER PRIMARY KEY, timestamp BLOB, name TEXT, description TEXT, baseName TEXT,
    supportedArchitectures INTEGER, lastBuildTime DATETIME, eulaFilename TEXT, packageGroup TEXT, isDeleted INTEGER DEFAULT 0);
-- A package's row version and EULA file name are never null (a package is read back with both cast as they are).
CREATE TRIGGER packageCreated AFTER INSERT ON package
BEGIN UPDATE package SET timestamp = ifnull(timestamp, randomblob(8)), eulaFilename = ifnull(eulaFilename, '') WHERE id = NEW.id; END;
CREATE TRIGGER packageUpdated AFTER UPDATE OF eulaFilename ON package WHEN NEW.eulaFilename IS NULL
BEGIN UPDATE package SET eulaFilename = '' WHERE id = NEW.id; END;
CREATE TABLE packageModules (packageId INTEGER, prm_id INTEGER, installOrder INTEGER);
CREATE TABLE package_installers (package_installer_id INTEGER PRIMARY KEY, package_id INTEGER, name TEXT);

CREATE TABLE Role (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL, Flags INTEGER NOT NULL DEFAULT 0);
-- A resource's zone: ZoneName follows ZoneId (the zone's name).
CREATE TABLE ResourceZone (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL DEFAULT '', ParentId INTEGER, ResourceId INTEGER, ZoneId INTEGER,
    ResourceType INTEGER, ZoneName TEXT);
CREATE TRIGGER ResourceZoneNamed AFTER INSERT ON ResourceZone
BEGIN UPDATE ResourceZone SET ZoneName = (SELECT name FROM "EVRITRO!PRNTR!MANGD!ZONE" WHERE id = NEW.ZoneId) WHERE Id = NEW.Id; END;
CREATE TRIGGER ResourceZoneRenamed AFTER UPDATE OF ZoneId ON ResourceZone
BEGIN UPDATE ResourceZone SET ZoneName = (SELECT name FROM "EVRITRO!PRNTR!MANGD!ZONE" WHERE id = NEW.ZoneId) WHERE Id = NEW.Id; END;
CREATE TABLE ManagementZones (ManagementZoneId INTEGER PRIMARY KEY, Name TEXT NOT NULL DEFAULT '', Description TEXT, ManagementZoneName TEXT,
    DisplayName TEXT, ZoneType INTEGER, ZoneId TEXT);
-- The privileges a role holds on an object (1 = granted): one row a role and object, a new grant replacing it.
CREATE TABLE ResourceGrantedPrivilege (Role TEXT NOT NULL, ObjectName TEXT NOT NULL, "List" INTEGER, "Read" INTEGER, "Use" INTEGER,
    "Manage" INTEGER, "Alter" INTEGER, PRIMARY KEY (Role, ObjectName) ON CONFLICT REPLACE);
CREATE TABLE ManagementZonePrivileges (ManagementZoneId INTEGER, RoleId INTEGER, PrivilegeId INTEGER);
CREATE VIEW Roles AS SELECT Id, Name, Flags FROM Role;

-- A procedure that finds a row changed since it was read inserts into RecordChanged, which refuses.
CREATE VIEW RecordChanged AS SELECT 0 AS failed;
CREATE TRIGGER RecordChangedRefuses INSTEAD OF INSERT ON RecordChanged
BEGIN SELECT RAISE(ABORT, 'The record has been changed or deleted by another user.'); END;

CREATE TABLE Computer (id INTEGER PRIMARY KEY, name TEXT NOT NULL UNIQUE, displayName TEXT, description TEXT,
    branchId INTEGER, computerGroupId INTEGER, computerTypeId INTEGER, active BOOLEAN NOT NULL DEFAULT 1, osType TEXT,
    versionNumber TEXT, timestamp BLOB);

CREATE TABLE QuestionGroup (id INTEGER PRIMARY KEY, name TEXT NOT NULL UNIQUE, charge_model_id INTEGER,
    ordered_questions TEXT NOT NULL DEFAULT '', gq_allow_last_answers INTEGER NOT NULL DEFAULT 0,
    single_click BOOLEAN NOT NULL DEFAULT 0, skip_dms_confirm BOOLEAN NOT NULL DEFAULT 0, hide_shortcuts BOOLEAN NOT NULL DEFAULT 0,
    hide_history BOOLEAN NOT NULL DEFAULT 0, mandatory_cost_centers BOOLEAN NOT NULL DEFAULT 0, timestamp BLOB);

CREATE TABLE CostDiscount (CostDiscountID INTEGER NOT NULL, Name TEXT NOT NULL, UnitRangeStart INTEGER NOT NULL, Rate REAL NOT NULL,
    PRIMARY KEY (CostDiscountID, UnitRangeStart));

CREATE TABLE ChargingModel (ChargingModelID INTEGER PRIMARY KEY, ChargingModelName TEXT NOT NULL,
    IsOfflineChargingModel BOOLEAN NOT NULL DEFAULT 0, Status INTEGER NOT NULL DEFAULT 1, Timestamp BLOB);
CREATE TABLE Category (ChargeID INTEGER PRIMARY KEY, ChargeName TEXT NOT NULL, RTE_ChargingModel INTEGER, RTE_Rate TEXT,
    EnableUserConstraints INTEGER NOT NULL DEFAULT 0, EnableUserGroupConstraints INTEGER NOT NULL DEFAULT 0,
    EnableParentCostCenterConstraints INTEGER NOT NULL DEFAULT 0, Status INTEGER NOT NULL DEFAULT 1, Timestamp BLOB);

CREATE TABLE StartupNotice (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL UNIQUE, Description TEXT NOT NULL DEFAULT '',
    Caption TEXT NOT NULL DEFAULT '', OkButton TEXT NOT NULL DEFAULT '', CancelButton TEXT NOT NULL DEFAULT '', Timestamp BLOB);
CREATE TABLE ServiceType (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL UNIQUE, Port INTEGER NOT NULL, Timeout INTEGER NOT NULL, Timestamp BLOB);
CREATE TABLE RegularExpression (Id INTEGER PRIMARY KEY, OrderBy INTEGER NOT NULL, Match TEXT NOT NULL, PreMatch TEXT NOT NULL DEFAULT '',
    PostMatch TEXT NOT NULL DEFAULT '', Timestamp BLOB);

CREATE TABLE JobCostMethod (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL UNIQUE, TimeStamp BLOB, CostingTypeRefId INTEGER,
    JobBaseCost REAL NOT NULL DEFAULT 0, PerSquareInchCost REAL NOT NULL DEFAULT 0, DefaultPerPageCost REAL NOT NULL DEFAULT 0,
    PerPageCost REAL NOT NULL DEFAULT 0, PerJobCost REAL NOT NULL DEFAULT 0, ThirdPartyCharging BOOLEAN NOT NULL DEFAULT 0);
CREATE TABLE PerPageCostAttributeLine (JobCostMethodId INTEGER NOT NULL, JobCostPaperSizeId INTEGER, JobCostAttributeCombinationIdList TEXT, Cost REAL NOT NULL DEFAULT 0);
CREATE TABLE PerPageCostAttribute (JobCostMethodId INTEGER NOT NULL, JobCostPaperSizeId INTEGER, JobCostAttributeCombinationId INTEGER, Cost REAL NOT NULL DEFAULT 0);
CREATE TABLE JobCostOverrides (JobCostMethodId INTEGER NOT NULL, GroupId INTEGER NOT NULL);
CREATE TABLE JobCostOverridesTemp (TempId INTEGER NOT NULL, GroupId INTEGER NOT NULL);
CREATE TABLE PrintGroup (PrintGroupID INTEGER PRIMARY KEY, Name TEXT NOT NULL UNIQUE, Description TEXT, PrintOption INTEGER NOT NULL DEFAULT 0,
    PurgeTime INTEGER, JobCostMethodId INTEGER, Printers TEXT NOT NULL DEFAULT '', Queues TEXT NOT NULL DEFAULT '',
    PrintGroupFlags INTEGER NOT NULL DEFAULT 0, BannerType INTEGER NOT NULL DEFAULT 0, BannerPath TEXT NOT NULL DEFAULT '',
    BannerTemplate TEXT NOT NULL DEFAULT '', DefaultRegionIsValid INTEGER NOT NULL DEFAULT 1, LastChange BLOB);

CREATE TABLE Transactions (TRN_ID INTEGER PRIMARY KEY, TRN_USRID INTEGER NOT NULL, TRN_TYPID INTEGER NOT NULL, TRN_DATE DATETIME NOT NULL,
    TRN_AMOUNT REAL NOT NULL DEFAULT 0, TRN_DESCRIPTION TEXT, server_id INTEGER, bank_id INTEGER,
    id AS (TRN_ID), time AS (TRN_DATE), amount AS (TRN_AMOUNT), ttype_id AS (TRN_TYPID), user_id AS (TRN_USRID), type TEXT, user TEXT);
-- (a row keeps its type's and user's names as the list reads them; an archived row keeps the list's names as copies)
CREATE TABLE TransactionArchive (TRN_ID INTEGER PRIMARY KEY, TRN_USRID INTEGER NOT NULL, TRN_TYPID INTEGER NOT NULL, TRN_DATE DATETIME NOT NULL,
    TRN_AMOUNT REAL NOT NULL DEFAULT 0, TRN_DESCRIPTION TEXT, server_id INTEGER, bank_id INTEGER,
    id INTEGER, time DATETIME, amount REAL, ttype_id INTEGER, user_id INTEGER, type TEXT, user TEXT);

CREATE TABLE Privilege (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL);
CREATE TABLE PCSETTINGS (PSC_CATEGORY TEXT NOT NULL, PSC_NAME TEXT NOT NULL, PSC_VALUE TEXT, PRIMARY KEY (PSC_CATEGORY, PSC_NAME));
CREATE TABLE SystemLog (Id INTEGER PRIMARY KEY, Category TEXT, Type TEXT, SubType TEXT, UserId TEXT, Created DATETIME DEFAULT CURRENT_TIMESTAMP);

CREATE TABLE Prompts (PromptId INTEGER PRIMARY KEY, Name TEXT NOT NULL, Class TEXT, Prompt TEXT, PromptDescription TEXT,
    PlaceHolders INTEGER NOT NULL DEFAULT 0, PromptLocalization TEXT, LastWriteTime BLOB);
CREATE TABLE PlaceholdersForPrompt (PlaceholderId INTEGER PRIMARY KEY, PromptId INTEGER NOT NULL, Position INTEGER, Length INTEGER, Kind INTEGER);
CREATE TABLE PrinterTypes (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL, Timestamp BLOB);
-- the null printer type (id 0), which a device row starts from
INSERT INTO PrinterTypes (Id, Name) VALUES (0, '(none)');
CREATE TABLE Drivers (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL, DriverPath TEXT, Environment TEXT);
CREATE TABLE BlackListedDrivers (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL, DriverPath TEXT);

CREATE TABLE Queue (id INTEGER PRIMARY KEY, name TEXT NOT NULL, description TEXT, server_id INTEGER, print_group_id INTEGER,
    question_group_id INTEGER, printer_device_id INTEGER, def_cost_rule_id INTEGER, hold_period INTEGER, weight INTEGER, printer_type TEXT,
    active BOOLEAN NOT NULL DEFAULT 1, visible BOOLEAN NOT NULL DEFAULT 1, timestamp BLOB);
CREATE TABLE QueueTrustee (queue_id INTEGER, user_id INTEGER);
CREATE TABLE QueueDataLog (id INTEGER PRIMARY KEY, queue_id INTEGER, device_name TEXT, pages INTEGER, logged DATETIME DEFAULT CURRENT_TIMESTAMP);

CREATE TABLE Environment (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL UNIQUE, Description TEXT, NetworkLogon TEXT, NetworkPassword TEXT, Timestamp BLOB);
CREATE TABLE PlatformStartupFile (PlatformStartupFileID INTEGER PRIMARY KEY, EnvironmentId INTEGER NOT NULL, PlatformID INTEGER NOT NULL, FileName TEXT);

CREATE TABLE ImportProfile (ImportProfileId INTEGER PRIMARY KEY, Name TEXT NOT NULL, ChargingModelId INTEGER, Incremental BOOLEAN NOT NULL DEFAULT 0,
    OverwriteRates BOOLEAN NOT NULL DEFAULT 0, Timestamp BLOB);
-- An import profile's units: active or not, their number target and their settings (the unit's INI lines).
CREATE TABLE ImportProfileUnit (ImportProfileId INTEGER NOT NULL, Unit TEXT NOT NULL, IsActive BOOLEAN NOT NULL DEFAULT 0,
    NumberTargetId INTEGER NOT NULL DEFAULT 0, Settings TEXT, PRIMARY KEY (ImportProfileId, Unit));
CREATE TABLE Script (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL UNIQUE, Source TEXT, ObjectCode BLOB, TimeStamp BLOB);

-- Temporary id lists that a later procedure applies.
CREATE TABLE TempRows (TempId INTEGER NOT NULL, TableName TEXT, RelationType TEXT, Item TEXT);

CREATE TABLE JobAttribute (JobAttributeId INTEGER PRIMARY KEY, DisplayName TEXT NOT NULL, JobAttributeFlags INTEGER NOT NULL DEFAULT 0,
    JobAttributeUses INTEGER NOT NULL DEFAULT 0, PerJob BOOLEAN NOT NULL DEFAULT 0, Timestamp BLOB);
CREATE TABLE JobCostAttributeCost (JobCostMethodId INTEGER, AttributeId INTEGER, GroupId INTEGER, Cost REAL NOT NULL DEFAULT 0);
-- The per-job line of a job with none of the attributes (the per-job editor's first line), under which its cost is kept.
INSERT INTO JobAttribute (JobAttributeId, DisplayName, PerJob) VALUES (0, 'DefaultPageAttribute', 1);

CREATE TABLE Bank (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL DEFAULT '', SourceOfIdentification TEXT NOT NULL DEFAULT '',
    SourceOfPayment TEXT NOT NULL DEFAULT '', CanTransferFunds BOOLEAN NOT NULL DEFAULT 0, Plugins INTEGER NOT NULL DEFAULT 0,
    LogonIdAndPassword BOOLEAN NOT NULL DEFAULT 1, TryBlankPassword BOOLEAN NOT NULL DEFAULT 0, PasswordRequired BOOLEAN NOT NULL DEFAULT 1,
    GuestCardTypes TEXT NOT NULL DEFAULT '<data />', MaskLogonEntry BOOLEAN NOT NULL DEFAULT 0, AutomaticCardRegistration BOOLEAN NOT NULL DEFAULT 0,
    CardSwipe BOOLEAN NOT NULL DEFAULT 0, Status INTEGER NOT NULL DEFAULT 1, Timestamp BLOB);
CREATE VIEW spGetBank AS SELECT * FROM Bank WHERE Status = 1;
CREATE TABLE LoginTerminalType (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL, HasCash BOOLEAN NOT NULL DEFAULT 0, HasId BOOLEAN NOT NULL DEFAULT 0, DllPath TEXT);
-- The login plug-ins the console names: "(none)" (LoginDllIds.NotApplicableDllId), the identification ones of LoginDllIds
-- under their id names, and the funds-transfer one a bank pays from (Bank.UpdateSourceOfPayment).
INSERT INTO LoginTerminalType (Id, Name, HasCash, HasId) VALUES (0, '(none)', 0, 0), (14, 'Serial', 0, 1), (8, 'KeyPwd', 0, 1),
    (20, 'KeyFlp', 0, 1), (7, 'KeyWdg', 0, 1), (11, 'KeyMouse', 0, 1), (39, 'Express', 0, 1);
INSERT INTO LoginTerminalType (Name, HasCash, HasId) VALUES ('Evritro.StradaTransfer.dll', 1, 0);
CREATE VIEW spGetLoginTerminalType AS SELECT * FROM LoginTerminalType;

-- The print service's jobs: the queued ones and the printed ones (copied from it as they change).
CREATE TABLE PrintJob (Id INTEGER PRIMARY KEY, Name TEXT, UserName TEXT, Queue TEXT, Printer TEXT, PrintGroup TEXT, Status TEXT, Pages INTEGER,
    Copies INTEGER NOT NULL DEFAULT 1, Cost REAL NOT NULL DEFAULT 0, Submitted DATETIME, PrintProtect BOOLEAN NOT NULL DEFAULT 1,
    IsQueued BOOLEAN NOT NULL DEFAULT 1, CostCenterId INTEGER, server_id INTEGER,
    job_id AS (Id), JobName AS (Name), SpoolTime AS (Submitted), IsProtected AS (PrintProtect), PageCount AS (Pages));
CREATE TABLE PrintedJob (Id INTEGER PRIMARY KEY, Name TEXT, UserName TEXT, Queue TEXT, Printer TEXT, PrintGroup TEXT, Pages INTEGER,
    Copies INTEGER NOT NULL DEFAULT 1, Cost REAL NOT NULL DEFAULT 0, Submitted DATETIME, Printed DATETIME DEFAULT CURRENT_TIMESTAMP,
    CostCenterId INTEGER, IsProtected BOOLEAN NOT NULL DEFAULT 0, device_id INTEGER,
    job_id AS (Id), JobName AS (Name), SpoolTime AS (Submitted), PageCount AS (Pages), DevicePrintedOn AS (Printer));
-- The print service's printers (copied from it as they change).
CREATE TABLE PrinterDevice (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL UNIQUE, Server TEXT, Description TEXT, DriverName TEXT, DeviceType TEXT);

CREATE TABLE Question (Id INTEGER PRIMARY KEY, QuestionGroupId INTEGER NOT NULL, Name TEXT NOT NULL, PrinterId INTEGER, QuestionType INTEGER NOT NULL,
    Enabled BOOLEAN NOT NULL DEFAULT 1, AllowMultipleResponses BOOLEAN NOT NULL DEFAULT 0, OrderedAnswers TEXT, ListItems TEXT, DefaultValue TEXT,
    MinimumValue TEXT, MaximumValue TEXT, OrderValue INTEGER NOT NULL, Language TEXT, Timestamp BLOB);

CREATE TABLE DataExportProfile (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL UNIQUE, ExportProfile BLOB, Timestamp BLOB);

CREATE TABLE TransactionType (TYP_ID INTEGER PRIMARY KEY, TYP_NAME TEXT NOT NULL);
-- The print server's transaction types: its jobs' and the balance changes made from the console.
INSERT INTO TransactionType (TYP_ID, TYP_NAME) VALUES (1, 'Print'), (2, 'Copy'), (3, 'Scan'), (4, 'Fax'), (5, 'Audit'), (6, 'Credit'),
    (7, 'Debit'), (8, 'Set Balance');
-- The transaction list's names of the same rows (transactions t, transaction_types tt, users u, server s, bank b) and
-- the transactions recorded while the server was off line.
CREATE VIEW transaction_types AS SELECT TYP_ID AS id, TYP_NAME AS type, TYP_NAME AS name FROM TransactionType;
CREATE TABLE offline_transaction (transaction_id INTEGER PRIMARY KEY);
-- A user's purses (labels 1 to 3); balances and limits in cents.
CREATE TABLE Purse (PUR_ID INTEGER PRIMARY KEY, PUR_UserId INTEGER NOT NULL, PUR_Label INTEGER NOT NULL DEFAULT 1,
    PUR_Balance INTEGER NOT NULL DEFAULT 0, PUR_OfflineLimit INTEGER NOT NULL DEFAULT 0);
CREATE TABLE Users (PRI_ID INTEGER PRIMARY KEY, PRI_Username TEXT NOT NULL UNIQUE, PRI_PurID INTEGER, PRI_IsService BOOLEAN NOT NULL DEFAULT 0,
    billing_option INTEGER NOT NULL DEFAULT 0, DBAccessLevel INTEGER NOT NULL DEFAULT 0, DBDiscountRate INTEGER NOT NULL DEFAULT 0, timestamp BLOB,
    id AS (PRI_ID));
CREATE VIEW UserList AS SELECT u.*,
    ifnull((SELECT sum(PUR_Balance) FROM Purse WHERE PUR_UserId = u.PRI_ID), 0) / 100.0 AS purse_balance,
    ifnull((SELECT sum(PUR_Balance) FROM Purse WHERE PUR_UserId = u.PRI_ID AND PUR_Label = 1), 0) / 100.0 AS PurseLabel1,
    ifnull((SELECT sum(PUR_Balance) FROM Purse WHERE PUR_UserId = u.PRI_ID AND PUR_Label = 2), 0) / 100.0 AS PurseLabel2,
    ifnull((SELECT sum(PUR_Balance) FROM Purse WHERE PUR_UserId = u.PRI_ID AND PUR_Label = 3), 0) / 100.0 AS PurseLabel3
    FROM Users u;

-- What counts against the licence limits (ids of PSLicence.ELimitIDs): print servers, printers (queues), sign-up clients.
CREATE VIEW LicenceUsage AS SELECT 4 AS ID, (SELECT count(*) FROM Server) AS InUse
    UNION ALL SELECT 6, (SELECT count(*) FROM Queue) UNION ALL SELECT 11, (SELECT count(*) FROM Computer);
CREATE TABLE Printer (PrinterId INTEGER PRIMARY KEY, PrinterName TEXT NOT NULL);
CREATE TABLE "EVRITRO!PRNTR!MANGD!ZONE" (id INTEGER PRIMARY KEY, name TEXT NOT NULL UNIQUE);
CREATE TABLE TcpipConfig (TcpipConfigID INTEGER PRIMARY KEY, TcpipConfigName TEXT NOT NULL, TerminalType80 INTEGER NOT NULL DEFAULT 0,
    StationType INTEGER NOT NULL DEFAULT 0, Temp INTEGER NOT NULL DEFAULT 0, Address TEXT, Port INTEGER, Udf2 TEXT, Attributes TEXT, Uuid TEXT);

-- A device's joins (station = device).
CREATE TABLE JobAttribute_to_station (Station_id INTEGER, JobAttribute_id INTEGER, Value TEXT);
CREATE TABLE Group_to_station (Station_id INTEGER, Group_id INTEGER);
CREATE TABLE Term_to_station (Station_id INTEGER, Term_id INTEGER);
CREATE TABLE JobCostMethod_to_station (Station_id INTEGER, Method_id INTEGER);
CREATE VIEW JobCostMethod_of_station AS SELECT s.Station_id, j.Name FROM JobCostMethod_to_station s JOIN JobCostMethod j ON j.Id = s.Method_id;
CREATE TABLE PrinterType_to_station (Station_id INTEGER, PrinterType_id INTEGER);
CREATE VIEW PrinterType_of_station AS SELECT s.Station_id, t.Name FROM PrinterType_to_station s JOIN PrinterTypes t ON t.Id = s.PrinterType_id;
CREATE TABLE "replace" (Timeformat_id INTEGER, Value INTEGER);
CREATE TABLE CopyLine (Id INTEGER PRIMARY KEY, Station_id INTEGER, Name TEXT);
-- The global print settings: one row.
CREATE TABLE UniprintGlobalSettings (PpeNotification INTEGER NOT NULL DEFAULT 0, PcostThreshold INTEGER NOT NULL DEFAULT 0, Timestamp BLOB);
INSERT INTO UniprintGlobalSettings (Timestamp) VALUES (randomblob(8));

CREATE TABLE USERGROUP (USERGROUP INTEGER PRIMARY KEY, NAME TEXT NOT NULL UNIQUE);
-- The sign-up (self assign) settings: one row.
CREATE TABLE SIGNUPGLOBAL (visitor_group TEXT, timestamp BLOB, min_sch_reservation_period INTEGER NOT NULL DEFAULT 0,
    max_sch_reservation_period INTEGER NOT NULL DEFAULT 0, max_sch_reservations INTEGER NOT NULL DEFAULT 0,
    sch_reservation_timeout INTEGER NOT NULL DEFAULT 0, que_reservation_timeout INTEGER NOT NULL DEFAULT 0,
    idle_timeout INTEGER NOT NULL DEFAULT 0, logon_timeout INTEGER NOT NULL DEFAULT 0, lock_timeout INTEGER NOT NULL DEFAULT 0,
    logon_type INTEGER NOT NULL DEFAULT 0, time_low_mark INTEGER NOT NULL DEFAULT 0, time_critical_mark INTEGER NOT NULL DEFAULT 0,
    reset_computer_trans INTEGER NOT NULL DEFAULT 0, visitor_account_duration INTEGER NOT NULL DEFAULT 0);
INSERT INTO SIGNUPGLOBAL (timestamp) VALUES (randomblob(8));
CREATE TABLE HOLIDAYGROUP (HOLIDAYGROUP INTEGER PRIMARY KEY, NAME TEXT NOT NULL UNIQUE, DESCRIPTION TEXT);
CREATE TABLE HOLIDAY (HOLIDAYGROUP INTEGER NOT NULL, HOLIDAYDATE DATETIME NOT NULL, DESCRIPTION TEXT);
CREATE TABLE DeviceAccessTimePerm (DeviceId INTEGER NOT NULL, PermissionType INTEGER NOT NULL, PermissionData BLOB);
CREATE TABLE EXPORTPROFILE (ID INTEGER PRIMARY KEY, TIMESTAMP BLOB, NAME TEXT NOT NULL, CHARGINGMODEL_ID INTEGER,
    ACTIVECOSTCENTERONLY BOOLEAN NOT NULL DEFAULT 0, RESETSTATISTICS BOOLEAN NOT NULL DEFAULT 0, TARGET TEXT);
CREATE TABLE core_module (id INTEGER PRIMARY KEY, name TEXT, type INTEGER NOT NULL DEFAULT 1);
CREATE VIEW v_EvritroEdiStation AS SELECT * FROM TcpipConfig;

-- Cost centres (rate: a discount rate schedule) and the users' grants on them.
CREATE TABLE cost_centers (id INTEGER PRIMARY KEY, time_stamp BLOB, charging_model_id INTEGER, category_id INTEGER, name TEXT NOT NULL,
    description TEXT, active INTEGER NOT NULL DEFAULT 1, user_constraint_id INTEGER, child_constraint_id INTEGER, grant_constraint_id INTEGER,
    user_group_constraint_id INTEGER, grant_applied INTEGER NOT NULL DEFAULT 0, grant_amount REAL NOT NULL DEFAULT 0,
    total_charged REAL NOT NULL DEFAULT 0, rate_id INTEGER);
CREATE VIEW CostCenterRow AS SELECT cost_centers.id AS "cost_centers.id", time_stamp AS "cost_centers.time_stamp",
    charging_model_id AS "cost_centers.charging_model_id", category_id AS "cost_centers.category_id", cost_centers.name AS "cost_centers.name",
    description AS "cost_centers.description", active AS "cost_centers.active", grant_applied AS "cost_centers.grant_applied",
    grant_amount AS "cost_centers.grant_amount", total_charged AS "cost_centers.total_charged",
    (SELECT Name FROM CostDiscount WHERE CostDiscountID = rate_id LIMIT 1) AS "rates.name",
    user_constraint_id AS "charging_models.constraint_id", NULL AS "charging_models.constraint_type",
    NULL AS "categories.parent_constraint_id", NULL AS "categories.parent_constraint_type",
    child_constraint_id AS "categories.child_constraint_id", NULL AS "categories.child_constraint_type",
    grant_constraint_id AS "cost_centers.grant_constraint_id", NULL AS "cost_centers.grant_constraint_type"
    FROM cost_centers;
CREATE TABLE cost_center_users (cost_center_id INTEGER NOT NULL, user_id INTEGER NOT NULL, quota REAL, usage REAL NOT NULL DEFAULT 0,
    tuition_quota REAL, technology_quota REAL, renew_date INTEGER);

-- Server objects: the print servers (entered by the server itself) and their queues.
CREATE VIEW AdminObject AS SELECT Id AS ObjectID, NULL AS ParentID, 'Server' AS DescriptiveType, Name AS UpdatedBy FROM Server
    UNION ALL SELECT id, server_id, 'Queue', NULL FROM Queue;
-- An object's properties by their ids (PSComSO.Security.Admin.AdministratorNet.AdminPropGetEx/AdminPropSet).
CREATE TABLE AdminProperty (ObjectId INTEGER NOT NULL, PropId INTEGER NOT NULL, Value TEXT, PRIMARY KEY (ObjectId, PropId));
-- The purse groups: a purse's label is its group (the three of UserList's PurseLabel columns).
CREATE TABLE PurseGroup (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL, Type INTEGER NOT NULL DEFAULT 0);
INSERT INTO PurseGroup (Id, Name) VALUES (1, 'PurseLabel1'), (2, 'PurseLabel2'), (3, 'PurseLabel3');
-- The contexts by name; the plug-ins (a set of flags) of the sign-up, payment-device and EDI modules' stations.
CREATE TABLE Context (Id INTEGER PRIMARY KEY, ContextName TEXT NOT NULL UNIQUE);
CREATE TABLE ModulePlugins (Kind TEXT NOT NULL, Id INTEGER NOT NULL, Plugins INTEGER NOT NULL DEFAULT 0, PRIMARY KEY (Kind, Id));

-- The cost-centre folders: the OCS master data (Type 0: the desired implementation's main database, placeholder and
-- CRS-mapped cost centres; none named until set), the rule sets and print events that name a charging model.
CREATE TABLE OcsMasterData (Type INTEGER PRIMARY KEY, MainDatabaseId INTEGER, DummyId INTEGER, CRSMappedCostCenterId INTEGER);
INSERT INTO OcsMasterData (Type) VALUES (0);
CREATE TABLE RuleSet (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL, ChargingModelName TEXT);
CREATE TABLE PrintEvent (Id INTEGER PRIMARY KEY, Time DATETIME DEFAULT CURRENT_TIMESTAMP, UserName TEXT, ChargingModelName TEXT);

-- What a printer driver supports and the printer models it is for (the device configuration assistant's driver list).
ALTER TABLE Drivers ADD COLUMN SupportsDirectPrint BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE Drivers ADD COLUMN SupportsPDFUtility BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE Drivers ADD COLUMN SupportsVistaDriver BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE Drivers ADD COLUMN SupportsServer2008Driver BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE Drivers ADD COLUMN ModelName TEXT;
ALTER TABLE Drivers ADD COLUMN Server2008ModelName TEXT;

-- Log-on: a user's password as the client's PwdEncryption hashes it (SHA-256, hexadecimal) and the access level the
-- user holds ('User' or 'Power User'). The first log-on account: admin, password admin (change it in a real set-up).
CREATE TABLE UserLogon (Username TEXT PRIMARY KEY COLLATE NOCASE, PasswordHash TEXT NOT NULL, AccessLevel TEXT NOT NULL DEFAULT 'User');
INSERT OR IGNORE INTO Users (PRI_Username) VALUES ('admin');
INSERT OR IGNORE INTO UserLogon (Username, PasswordHash, AccessLevel)
    VALUES ('admin', '8C6976E5B5410415BDE908BD4DEE15DFB167A9C873FC4BB8A81F6F2AB448A918', 'Power User');

-- The user data object's columns of Users (named as its properties; LogonId is PRI_Username), its group, and the
-- cost centres its payment locations are constrained to. UserList is the same list with the purses' offline limit.
ALTER TABLE Users ADD COLUMN LogonId TEXT AS (PRI_Username);
ALTER TABLE Users ADD COLUMN LastName TEXT;
ALTER TABLE Users ADD COLUMN FirstNames TEXT;
ALTER TABLE Users ADD COLUMN Alias TEXT;
ALTER TABLE Users ADD COLUMN CardId TEXT;
ALTER TABLE Users ADD COLUMN Password TEXT;
ALTER TABLE Users ADD COLUMN Active BOOLEAN NOT NULL DEFAULT 1;
ALTER TABLE Users ADD COLUMN Comment TEXT;
ALTER TABLE Users ADD COLUMN Custom1 TEXT;
ALTER TABLE Users ADD COLUMN Custom2 TEXT;
ALTER TABLE Users ADD COLUMN Address TEXT;
ALTER TABLE Users ADD COLUMN Phone TEXT;
ALTER TABLE Users ADD COLUMN Email TEXT;
ALTER TABLE Users ADD COLUMN DBGroupID INTEGER NOT NULL DEFAULT 0;
ALTER TABLE Users ADD COLUMN discount_pays BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE Users ADD COLUMN discount_tuition BOOLEAN NOT NULL DEFAULT 0;
CREATE TABLE UserCostCenterConstraint (user_id INTEGER NOT NULL, cost_center_id INTEGER NOT NULL, PRIMARY KEY (user_id, cost_center_id));
DROP VIEW UserList;
CREATE VIEW UserList AS SELECT u.*,
    ifnull((SELECT sum(PUR_Balance) FROM Purse WHERE PUR_UserId = u.PRI_ID), 0) / 100.0 AS purse_balance,
    ifnull((SELECT sum(PUR_Balance) FROM Purse WHERE PUR_UserId = u.PRI_ID AND PUR_Label = 1), 0) / 100.0 AS PurseLabel1,
    ifnull((SELECT sum(PUR_Balance) FROM Purse WHERE PUR_UserId = u.PRI_ID AND PUR_Label = 2), 0) / 100.0 AS PurseLabel2,
    ifnull((SELECT sum(PUR_Balance) FROM Purse WHERE PUR_UserId = u.PRI_ID AND PUR_Label = 3), 0) / 100.0 AS PurseLabel3,
    (SELECT max(PUR_OfflineLimit) FROM Purse WHERE PUR_UserId = u.PRI_ID) / 100.0 AS OfflineLimit
    FROM Users u;

-- The controlled devices (console: ContextViews/Devices/ControlledDevice) and their copy lines.
CREATE TABLE ControlledDevice (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL UNIQUE, Description TEXT, Active BOOLEAN NOT NULL DEFAULT 1,
    Weight INTEGER NOT NULL DEFAULT 1, NetworkAddress TEXT, Protocol INTEGER NOT NULL DEFAULT 0, TCPPort INTEGER NOT NULL DEFAULT 9100,
    LPRQueue TEXT, Make TEXT, Model TEXT, DiscoverMakeAndModel INTEGER NOT NULL DEFAULT 0, SNMPStateCheck BOOLEAN NOT NULL DEFAULT 1,
    SNMPCommunity TEXT DEFAULT 'public', SNMPPort INTEGER DEFAULT 161, HoldPeriod INTEGER NOT NULL DEFAULT 0,
    ManagedDeviceFunctions INTEGER NOT NULL DEFAULT 0, DeviceFunctions INTEGER NOT NULL DEFAULT 0, Plugin TEXT,
    DateCreated DATETIME DEFAULT CURRENT_TIMESTAMP, DateModified DATETIME DEFAULT CURRENT_TIMESTAMP);
CREATE TABLE CopyLineConfiguration (Station_id INTEGER NOT NULL, PrintPriceLineId INTEGER, PriceLineId INTEGER, DisplayOrder INTEGER);

-- A server's operation mode (0 live, 1 off line, 2 updater), whether remote update is off, and the administrator
-- password and salt the servers view sends when it removes a server.
ALTER TABLE Server ADD COLUMN OperationMode INTEGER NOT NULL DEFAULT 0;
ALTER TABLE Server ADD COLUMN RemoteUpdateDisabled BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE Server ADD COLUMN AdministratorPassword TEXT;
ALTER TABLE Server ADD COLUMN AdministratorSalt TEXT;

-- The database version the console compares with its own major.minor before it shows the log-on view (the console's
-- build carries no version: 0.0.0.0).
INSERT OR IGNORE INTO PCSETTINGS (PSC_CATEGORY, PSC_NAME, PSC_VALUE) VALUES ('SYSTEM', 'DatabaseVersion', '0.0.0.0');

-- The console's configuration keys by service: the user console's purse labels are the purse groups.
CREATE VIEW config AS SELECT Id AS ID, 'Windows User Console' AS service, 'Label' AS keyname, Name AS value FROM PurseGroup;

-- A user's row version: every user row has one (the user data object reads it), also those entered without it.
UPDATE Users SET timestamp = randomblob(8) WHERE timestamp IS NULL;
CREATE TRIGGER UsersVersioned AFTER INSERT ON Users WHEN NEW.timestamp IS NULL
BEGIN UPDATE Users SET timestamp = randomblob(8) WHERE PRI_ID = NEW.PRI_ID; END;

-- The resources that privileges are granted on one by one (Principal.IsSecurable); none until a privilege is granted so.
CREATE TABLE SecurableResource (resource_type_name TEXT NOT NULL, resource_namespace TEXT, key_id INTEGER);

-- The roles and privileges of the account logged on to the console, as the principal reads them (role_name; resource
-- type, namespace, key, wildcard flag (UINT16 goes over the wire as an unsigned 16-bit value) and privilege). The
-- first account (admin) may open the contexts whose scope nodes ask for "Access Context".
DROP VIEW Roles;
CREATE VIEW Roles AS SELECT Id, Name, Flags, Name AS role_name FROM Role;
ALTER TABLE Privilege ADD COLUMN resource_type_name TEXT;
ALTER TABLE Privilege ADD COLUMN resource_namespace TEXT;
ALTER TABLE Privilege ADD COLUMN key_id INTEGER;
ALTER TABLE Privilege ADD COLUMN include_on_wildcard UINT16 NOT NULL DEFAULT 0;
ALTER TABLE Privilege ADD COLUMN privilege TEXT;
INSERT INTO Privilege (Name, resource_type_name, resource_namespace, privilege) SELECT 'Access Context', column1, '', 'Access Context' FROM (VALUES
    ('Context:User Accounts'), ('Context:User Groups'), ('Context:Packages Global Settings'), ('Context:Print Jobs'),
    ('Context:Job Cost Methods'), ('Context:Package Definitions'), ('Context:Popup Questions'), ('Context:Client Installers'),
    ('Context:Export Profiles'), ('Context:Output Management Overview'), ('Context:Devices'), ('Context:Import Profiles'),
    ('Context:Charging Models'), ('Context:Queues'), ('Context:Discount Rate Schedules'), ('Context:Uniprint Global Settings'),
    ('Context:Servers'), ('Context:Dashboard'), ('Context:System'), ('Context:System Settings'), ('Context:Job Management'),
    ('Context:Transactions'), ('Context:Alerts'), ('Context:Access Times'), ('Context:License Limits'), ('Context:Data Export Profiles'),
    ('Context:Scripts'), ('Context:Prompts'), ('Context:Print Groups'), ('Context:Release Stations'), ('Context:Banks'),
    ('Context:Custom Modules'), ('Context:Roles'), ('Context:Updater Service'), ('Context:Knowledge Base'));
-- The role the scope nodes demand (ApplicationRolePermission), which an installed server gives its administrator.
INSERT INTO Role (Name) VALUES ('Evritro Administrator');

-- Computer types (ComputerType's list, create, update and delete procedures); EnvironmentID is listed as Id.
CREATE TABLE ComputerType (ComputerTypeID INTEGER PRIMARY KEY, Name TEXT NOT NULL UNIQUE, BranchID INTEGER, Description TEXT,
    EnvironmentID INTEGER, MaximumNormalReservationDuration INTEGER, MinimumNormalReservationDuration INTEGER,
    MaximumStandbyReservationDuration INTEGER, MinimumStandbyReservationDuration INTEGER,
    RequiresCustomStartupFile BOOLEAN NOT NULL DEFAULT 0, AllowUsersMask INTEGER, AlternativeComputerTypeIDList TEXT,
    SecurityWindowButtons INTEGER NOT NULL DEFAULT 0, Timestamp BLOB);

-- Branches (Branch's admin_Branch_* procedures).
CREATE TABLE Branch (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL UNIQUE, Description TEXT NOT NULL DEFAULT '', SignupServer INTEGER,
    Timestamp BLOB);

-- Print server settings the scope tree reads (the Charging node lists job cost methods when job costing is on).
INSERT OR IGNORE INTO PCSETTINGS (PSC_CATEGORY, PSC_NAME, PSC_VALUE) VALUES ('printsrv', 'jobcost/enabled', '1');

-- The privileges a role is granted on an instance of a privilege type (a new management zone's roles left at Permit).
CREATE TABLE privileges (id INTEGER PRIMARY KEY, role TEXT NOT NULL, tsref TEXT NOT NULL, inst INTEGER, UNIQUE (role, tsref, inst));

-- The system properties that the System Settings pages read on opening (Mobile Print and PayPal), at their plain defaults.
INSERT OR IGNORE INTO PCSETTINGS (PSC_CATEGORY, PSC_NAME, PSC_VALUE) VALUES
    ('SYSTEM', 'DateFormat', 'DD/MM/YYYY'), ('SYSTEM', 'ReleaseServer', ''), ('SYSTEM', 'PrintCenterChargingModel', '0'),
    ('SYSTEM', 'MobilePrintBankId', '0'), ('SYSTEM', 'MobilePrintCostPrompt', 'False'), ('SYSTEM', 'MobilePrintShowUploadButton', 'False'),
    ('SYSTEM', 'MobilePrintEnableDocumentUpload', 'False'), ('SYSTEM', 'MobilePrintAllowUserFinishingOptions', 'True'),
    ('SYSTEM', 'MobilePrintDefaultCopies', '1'), ('SYSTEM', 'MobilePrintDefaultPageSize', ''), ('SYSTEM', 'MobilePrintDefaultPagesPerSide', '1'),
    ('SYSTEM', 'MobilePrintDefaultMono', 'False'), ('SYSTEM', 'MobilePrintDefaultDuplex', 'False'), ('SYSTEM', 'MobilePrintMaximumUploadSize', '0'),
    ('SYSTEM', 'MobilePrintAllowUserToAddFunds', 'False'), ('SYSTEM', 'MobilePrintGuestAccountsAllowed', 'False'),
    ('SYSTEM', 'MobilePrintGuestDuration', '1'), ('SYSTEM', 'MobilePrintGuestKeepLoggedIn', 'False'), ('SYSTEM', 'MobilePrintTimeFormat', 'HH:mm'),
    ('SYSTEM', 'MobilePrintCustomLinks', ''), ('SYSTEM', 'MobilePrintPayPalExternalName', ''),
    ('SYSTEM', 'PayPalTransactionFeesFlat', '0'), ('SYSTEM', 'PayPalTransactionFeesPercentage', '0'), ('SYSTEM', 'PayPalDefaultCurrencyName', 'USD'),
    ('SYSTEM', 'PayPalMinimumAmount', '0'), ('SYSTEM', 'PayPalMaximumAmount', '0'), ('SYSTEM', 'PayPalDefaultFundsAmount', '0'),
    ('SYSTEM', 'PayPalBusinessEmail', ''), ('SYSTEM', 'PayPalEmbedButtonId', ''), ('SYSTEM', 'PayPalTransactionFeeResponsibility', '0');

-- The first account (admin) may edit job cost methods and print groups: the device configuration assistant offers only
-- those it may edit (JobCostMethod.EditedType, PrintGroup.EditedType ask for "Edit"); it may read devices: the reprint
-- form offers the devices it may read.
INSERT INTO Privilege (Name, resource_type_name, resource_namespace, privilege) VALUES
    ('Edit', 'Context:Job Cost Methods', '', 'Edit'), ('Edit', 'Context:Print Groups', '', 'Edit'), ('Read', 'Context:Devices', '', 'Read');
-- It may create what the device configuration assistant creates (CreateResourcePermission: Apply on the context, and
-- Read and Write on its own account).
INSERT INTO Privilege (Name, resource_type_name, resource_namespace, privilege) VALUES
    ('Apply', 'Context:Print Groups', '', 'Apply'), ('Apply', 'Context:Queues', '', 'Apply'), ('Apply', 'Context:Devices', '', 'Apply'),
    ('Apply', 'Context:Release Stations', '', 'Apply'), ('Read', 'ElteLix.Administrator.Security.Principal', 'admin', 'Read'),
    ('Write', 'ElteLix.Administrator.Security.Principal', 'admin', 'Write');
-- It may insert package definitions: Build Packages and Map Builder check Insert on their context (SecurityAccessResources).
INSERT INTO Privilege (Name, resource_type_name, resource_namespace, privilege) VALUES ('Insert', 'Context:Package Definitions', '', 'Insert');

-- The print server a printer driver is installed on (PrinterDriver.Server: the device configuration assistant's direct
-- print page lists the drivers of the chosen server).
ALTER TABLE Drivers ADD COLUMN Server TEXT;

-- A queue's data type: 'Device' for the queue a peripheral (a cashier, not controlled by the product) stands behind
-- (the console's device list reads it from QueueLoadAll; q.* carries it).
ALTER TABLE Queue ADD COLUMN queue_datatype TEXT;

-- The data changes consoles record (ObjectSerializer.SerializeDataChanges) so that other consoles read those objects again.
CREATE TABLE DataChange (Id INTEGER PRIMARY KEY, TypeName TEXT NOT NULL, ChangedAt TEXT NOT NULL DEFAULT CURRENT_TIMESTAMP);

-- The id of a job's user, under the names the user view's job lists filter by (queued: QUE_USRID; printed: USJ_USRID).
ALTER TABLE PrintJob ADD COLUMN QUE_USRID INTEGER;
ALTER TABLE PrintedJob ADD COLUMN USJ_USRID INTEGER;

-- The account's privileges (Privilege, as the principal reads them) also hold what the roles view grants its roles on a
-- management zone (ResourceGrantedPrivilege, the zone by name): View as Read, Modify (Alter) as Update, the privileges
-- a zone list box asks for. They are written again whenever a grant changes.
CREATE VIEW ZoneGrant AS SELECT p.privilege AS Name, 'Privileges:Management Zone' AS resource_type_name, z.name AS resource_namespace,
    z.id AS key_id, p.privilege FROM ResourceGrantedPrivilege g JOIN "EVRITRO!PRNTR!MANGD!ZONE" z ON z.name = g.ObjectName
    JOIN (SELECT 'Read' AS privilege UNION ALL SELECT 'Update') p ON (p.privilege = 'Read' AND g."Read" = 1) OR (p.privilege = 'Update' AND g."Alter" = 1);
CREATE TRIGGER ZoneGranted AFTER INSERT ON ResourceGrantedPrivilege
BEGIN DELETE FROM Privilege WHERE resource_type_name = 'Privileges:Management Zone';
    INSERT INTO Privilege (Name, resource_type_name, resource_namespace, key_id, privilege) SELECT * FROM ZoneGrant; END;
CREATE TRIGGER ZoneGrantChanged AFTER UPDATE ON ResourceGrantedPrivilege
BEGIN DELETE FROM Privilege WHERE resource_type_name = 'Privileges:Management Zone';
    INSERT INTO Privilege (Name, resource_type_name, resource_namespace, key_id, privilege) SELECT * FROM ZoneGrant; END;
