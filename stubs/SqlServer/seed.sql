-- Stand-in for SQL Server: seed script for the host's own tables, run (as T-SQL, through the stand-in's own
-- translation) when a database file is created. "-- [address]" runs in the address database (--address-db),
-- "-- [system]" in the system database (--system-db). The columns are those the add-in and the host stand-in
-- (stubs/Cobra: Address, Contact, ContactType ...) read and write.

-- [address]

-- Table and field catalogue of the host (IDatabaseSchema); rows below describe ADDRESSES and CONTACTS.
CREATE TABLE AP_TABLES (
    ID int NOT NULL PRIMARY KEY,
    LOGICAL_NAME nvarchar(50) NOT NULL,
    USERLEVEL_NAME nvarchar(100) NULL);

CREATE TABLE AP_FIELDINFOS (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    TABLE_ID int NOT NULL,
    LOGICAL_NAME nvarchar(50) NOT NULL,
    USERLEVEL_NAME nvarchar(100) NULL);

CREATE TABLE ADDRESSES (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    GUID uniqueidentifier NULL,
    MAINSUBMARK nvarchar(1) NULL,
    MANDANTID int NULL,
    PROJECTID int NULL,
    COMPANY0 nvarchar(100) NULL,
    TITLE0 nvarchar(50) NULL,
    FIRSTNAME0 nvarchar(50) NULL,
    LASTNAME0 nvarchar(50) NULL,
    POSITION0 nvarchar(100) NULL,
    STREET0 nvarchar(100) NULL,
    ZIP0 nvarchar(20) NULL,
    CITY0 nvarchar(50) NULL,
    STATE0 nvarchar(50) NULL,
    COUNTRY0 nvarchar(50) NULL,
    PHONE0 nvarchar(50) NULL,
    MOBILE0 nvarchar(50) NULL,
    FAX0 nvarchar(50) NULL,
    EMAIL0 nvarchar(100) NULL,
    EMAIL1 nvarchar(100) NULL,
    EMAIL2 nvarchar(100) NULL,
    WEBSITE0 nvarchar(200) NULL,
    GENDER int NULL,
    INACTIVE bit NULL,
    NOTES0 nvarchar(max) NULL,
    CREATEDBY nvarchar(50) NULL,
    MODIFIEDBY nvarchar(50) NULL,
    DATECREATE datetime NULL,
    DATEMODIFIED datetime NULL);

-- SUPERID is the address a contact belongs to (the Contact's ADDRESSES member).
CREATE TABLE CONTACTS (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    SUPERID int NULL,
    GUID uniqueidentifier NULL,
    ART nvarchar(50) NULL,
    TEXT1 nvarchar(255) NULL,
    TEXT2 nvarchar(255) NULL,
    TEXT3 nvarchar(255) NULL,
    TEXT4 nvarchar(255) NULL,
    TEXT5 nvarchar(255) NULL,
    NOTES0 nvarchar(max) NULL,
    NOTES1 nvarchar(max) NULL,
    DOCUMENTREF0 nvarchar(255) NULL,
    DOCUMENTREF1 nvarchar(255) NULL,
    CREATEDBY nvarchar(50) NULL,
    MODIFIEDBY nvarchar(50) NULL,
    DATECREATE datetime NULL,
    DATEMODIFIED datetime NULL);

-- Settings of the address database (Functions.readSetting / saveSetting).
CREATE TABLE AP_SETTINGS (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PROPERTY_NAME nvarchar(255) NOT NULL,
    PROPERTY_VALUE nvarchar(max) NULL,
    SCOPE nvarchar(50) NULL);

-- DMS settings: IsActive and OptionExternalDocument are read as booleans.
CREATE TABLE DMS_SETTINGS (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ProviderName nvarchar(100) NULL,
    PropertyName nvarchar(255) NOT NULL,
    PropertyValue nvarchar(max) NULL);

-- Files of the host's own document store (PATH\NAME + EXT below the documents root).
CREATE TABLE AP_DOC_FBDMS (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PATH nvarchar(255) NULL,
    NAME nvarchar(255) NULL,
    EXT nvarchar(20) NULL);

-- The current query of the ADDRESSES grid (IQueryInfo.QueryTableName): the IDs it shows.
CREATE TABLE QUERY_ADDRESSES (
    QUERIED_ID int NOT NULL);

-- Parked (saved) queries: the address IDs each one holds.
CREATE TABLE PARKEDQUERIES_IDs (
    PARKEDQUERY_FK uniqueidentifier NOT NULL,
    ADDRESSES_FK int NOT NULL);

-- E-mail addresses that must not receive mail (personal-data blacklist).
CREATE TABLE PERSONALDATA_BLACKLIST (
    E_MAIL nvarchar(100) NOT NULL);

-- Campaigns, their activities, and the activities planned for an address with their links
-- (Cobra.Common.Campaign).
CREATE TABLE CAMPAIGNS (
    ID uniqueidentifier NOT NULL PRIMARY KEY);

CREATE TABLE CAMPAIGN_ACTIVITIES (
    ID uniqueidentifier NOT NULL PRIMARY KEY);

CREATE TABLE ADDRESS_ACTIVITIES (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    CAMPAIGN_ID uniqueidentifier NULL,
    ACTIVITY_ID uniqueidentifier NULL,
    ADDRESS_ID int NULL,
    DEADLINE datetime NULL);

CREATE TABLE ADDRESS_ACTIVITY_LINKS (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    ADDRESS_ACTIVITY_ID uniqueidentifier NULL,
    CAPTION nvarchar(255) NULL,
    LINK nvarchar(255) NULL);

INSERT INTO AP_TABLES (ID, LOGICAL_NAME, USERLEVEL_NAME) VALUES
    (1, 'ADDRESSES', 'Adressen'),
    (2, 'CONTACTS', 'Kontakte');

INSERT INTO AP_FIELDINFOS (TABLE_ID, LOGICAL_NAME, USERLEVEL_NAME) VALUES
    (1, 'ID', 'ID'),
    (1, 'GUID', 'GUID'),
    (1, 'MAINSUBMARK', 'Haupt-/Unteradresse'),
    (1, 'MANDANTID', 'Mandant'),
    (1, 'PROJECTID', 'Projekt'),
    (1, 'COMPANY0', 'Firma'),
    (1, 'TITLE0', 'Titel'),
    (1, 'FIRSTNAME0', 'Vorname'),
    (1, 'LASTNAME0', 'Nachname'),
    (1, 'POSITION0', 'Position'),
    (1, 'STREET0', 'Straße'),
    (1, 'ZIP0', 'PLZ'),
    (1, 'CITY0', 'Ort'),
    (1, 'STATE0', 'Bundesland'),
    (1, 'COUNTRY0', 'Land'),
    (1, 'PHONE0', 'Telefon'),
    (1, 'MOBILE0', 'Mobil'),
    (1, 'FAX0', 'Fax'),
    (1, 'EMAIL0', 'E-Mail'),
    (1, 'EMAIL1', 'E-Mail 2'),
    (1, 'EMAIL2', 'E-Mail 3'),
    (1, 'WEBSITE0', 'Webseite'),
    (1, 'GENDER', 'Geschlecht'),
    (1, 'INACTIVE', 'Inaktiv'),
    (1, 'NOTES0', 'Notiz'),
    (1, 'CREATEDBY', 'Erstellt von'),
    (1, 'MODIFIEDBY', 'Geändert von'),
    (1, 'DATECREATE', 'Erstellt am'),
    (1, 'DATEMODIFIED', 'Geändert am'),
    (2, 'ID', 'ID'),
    (2, 'SUPERID', 'Adresse'),
    (2, 'GUID', 'GUID'),
    (2, 'ART', 'Kontaktart'),
    (2, 'TEXT1', 'Text 1'),
    (2, 'TEXT2', 'Text 2'),
    (2, 'TEXT3', 'Text 3'),
    (2, 'TEXT4', 'Text 4'),
    (2, 'TEXT5', 'Text 5'),
    (2, 'NOTES0', 'Notiz'),
    (2, 'NOTES1', 'Notiz 2'),
    (2, 'DOCUMENTREF0', 'Dokument'),
    (2, 'DOCUMENTREF1', 'Dokument 2'),
    (2, 'CREATEDBY', 'Erstellt von'),
    (2, 'MODIFIEDBY', 'Geändert von'),
    (2, 'DATECREATE', 'Erstellt am'),
    (2, 'DATEMODIFIED', 'Geändert am');

INSERT INTO DMS_SETTINGS (ProviderName, PropertyName, PropertyValue) VALUES
    (NULL, 'IsActive', 'True'),
    (NULL, 'OptionExternalDocument', 'False');

INSERT INTO ADDRESSES (GUID, MAINSUBMARK, COMPANY0, TITLE0, FIRSTNAME0, LASTNAME0, STREET0, ZIP0, CITY0, COUNTRY0, PHONE0, EMAIL0, GENDER, INACTIVE, CREATEDBY, MODIFIEDBY, DATECREATE, DATEMODIFIED) VALUES
    (NEWID(), 'H', 'Muster GmbH', NULL, 'Max', 'Mustermann', 'Hauptstraße 1', '10115', 'Berlin', 'Deutschland', '030 1234567', 'max.mustermann@example.com', 1, 0, 'ADMIN', 'ADMIN', '2024-01-15 09:30:00', '2024-01-15 09:30:00'),
    (NEWID(), 'H', 'Beispiel AG', 'Dr.', 'Erika', 'Musterfrau', 'Marktplatz 5', '80331', 'München', 'Deutschland', '089 7654321', 'erika.musterfrau@example.com', 2, 0, 'ADMIN', 'ADMIN', '2024-02-01 14:00:00', '2024-02-01 14:00:00'),
    (NEWID(), 'H', 'Nordlicht KG', NULL, 'Jan', 'Jansen', 'Hafenweg 12', '20457', 'Hamburg', 'Deutschland', '040 555123', 'jan.jansen@example.com', 1, 0, 'ADMIN', 'ADMIN', '2024-03-10 11:15:00', '2024-03-10 11:15:00'),
    (NEWID(), 'H', 'Alpen Handel GmbH', NULL, 'Anna', 'Huber', 'Bergstraße 3', '6020', 'Innsbruck', 'Österreich', '+43 512 123456', 'anna.huber@example.com', 2, 0, 'ADMIN', 'ADMIN', '2024-04-22 08:45:00', '2024-04-22 08:45:00'),
    (NEWID(), 'N', 'Muster GmbH', NULL, 'Paul', 'Schmidt', 'Hauptstraße 1', '10115', 'Berlin', 'Deutschland', '030 1234568', 'paul.schmidt@example.com', 1, 1, 'ADMIN', 'ADMIN', '2024-05-05 16:20:00', '2024-05-05 16:20:00');

INSERT INTO CONTACTS (SUPERID, GUID, ART, TEXT1, NOTES0, CREATEDBY, MODIFIEDBY, DATECREATE, DATEMODIFIED) VALUES
    (1, NEWID(), 'TE', NULL, 'Erstgespräch am Telefon', 'ADMIN', 'ADMIN', '2024-01-16 10:00:00', '2024-01-16 10:00:00'),
    (2, NEWID(), 'BE', NULL, 'Besuch auf der Messe', 'ADMIN', 'ADMIN', '2024-02-03 15:30:00', '2024-02-03 15:30:00');

-- [system]

-- Contact types (Cobra.Common.Database.ContactType); IconImage holds the image bytes.
CREATE TABLE ContactTypes (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    DisplayName nvarchar(100) NOT NULL,
    ShortName nvarchar(10) NOT NULL,
    IconImage varbinary(max) NULL,
    IsEnable bit NOT NULL DEFAULT 1);

-- Settings of the system database (Active Directory switches).
CREATE TABLE AP_Settings (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PROPERTY_NAME nvarchar(255) NOT NULL,
    PROPERTY_VALUE nvarchar(max) NULL,
    SCOPE nvarchar(50) NULL);

-- The host's users (IUserManagement, CobraUnitOfWork.CurrentUser); ISSYSADMIN answers IPermissionController.
CREATE TABLE USERS (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    SHORTNAME nvarchar(20) NOT NULL,
    LONGNAME nvarchar(100) NULL,
    ISSYSADMIN bit NOT NULL DEFAULT 0);

INSERT INTO ContactTypes (DisplayName, ShortName, IconImage, IsEnable) VALUES
    ('Telefonat', 'TE', NULL, 1),
    ('Besuch', 'BE', NULL, 1),
    ('E-Mail', 'EM', NULL, 1),
    ('Brief', 'BR', NULL, 0);

INSERT INTO AP_Settings (PROPERTY_NAME, PROPERTY_VALUE, SCOPE) VALUES
    ('ADSettings/Security/DisableAD', 'True', 'Database'),
    ('ADSettings/Security/AD/Default/LDAPRoot', '', 'Database');

INSERT INTO USERS (SHORTNAME, LONGNAME, ISSYSADMIN) VALUES
    ('ADMIN', 'Administrator', 1),
    ('MM', 'Max Mustermann', 0);
