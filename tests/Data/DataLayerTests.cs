// The add-ins' database work through the host's unit of work and the SQL Server stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using LannoVio.Entities;
using LannoVio.Modules;
using SelreNex.CL_Newsletter;
using SelreNex.Entities;
using SelreNex.staticFunctions;
using Tests.Support;
using Xunit;

namespace Tests.Data
{
    /// <summary>
    /// xUnit creates one CobraFixture for the whole class and hands it to every test instance, so
    /// rows and tables left by one test stay visible to the others; each test that needs the add-in
    /// tables runs the table check itself first.
    /// </summary>
    public class DataLayerTests : IClassFixture<CobraFixture>
    {
        private readonly CobraFixture cobra;

        public DataLayerTests(CobraFixture cobra)
        {
            this.cobra = cobra;
        }

        /// <summary>
        /// Converts the first value of the fixture's scalar query to int, so it serves COUNT
        /// queries and single integer columns alike; Convert.ToInt32 turns a null result into 0.
        /// </summary>
        private int Count(string sql) => Convert.ToInt32(cobra.Scalar(sql));

        [Fact]
        public void TableCheckCreatesTheSixTablesAndLaterRunsFindThemComplete()
        {
            const string keys = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE TABLE_NAME LIKE 'CL_snapaddy_%'";
            var manager = new ProgrammManager(cobra.Uow);

            // The first run creates the tables, and the boolean result is expected to be true on
            // every run, even when nothing is missing.
            Assert.True(manager.CheckAndFixDatabaseTables(manager.UpdatedTable));
            Assert.Equal(6, Count("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME LIKE 'CL_snapaddy_%'"));
            // Five primary keys (the log table has none) and, from the second run on, five foreign
            // keys; a further run adds nothing.
            Assert.True(manager.CheckAndFixDatabaseTables(manager.UpdatedTable));
            Assert.Equal(10, Count(keys));
            Assert.True(manager.CheckAndFixDatabaseTables(manager.UpdatedTable));
            Assert.Equal(10, Count(keys));
            // The log the fixture collects must hold no ERROR entry after all three runs.
            Assert.DoesNotContain("ERROR", cobra.SnapAddyLog);
        }

        [Fact]
        public void SettingsRoundTripThroughApSettings()
        {
            // The setting must not exist yet, and an unknown name reads as an empty string rather
            // than null.
            Assert.Equal("", Functions.readSetting("CL_test_Setting"));
            Functions.saveSetting("CL_test_Setting", "eins");
            Functions.saveSetting("CL_test_Setting", "zwei");
            Assert.Equal("zwei", Functions.readSetting("CL_test_Setting"));
            // Saving twice under one name updates the row instead of adding a second one, so
            // exactly one AP_SETTINGS row is left.
            Assert.Equal(1, Count("SELECT COUNT(*) FROM AP_SETTINGS WHERE PROPERTY_NAME = 'CL_test_Setting'"));
        }

        [Fact]
        public void AccountsAreStoredWithEncryptedKeyAndLoadedBack()
        {
            var manager = new ProgrammManager(cobra.Uow);
            // Only the tables matter here, so the check's result is not asserted.
            manager.CheckAndFixDatabaseTables(manager.UpdatedTable);
            var database = new DatabaseManager(cobra.Uow);
            var lastDownload = new DateTime(2026, 12, 1, 8, 30, 0);
            var accounts = new List<SnapAddyAccount>
            {
                new SnapAddyAccount { Name = "Messe", apiKey = CL_Secure_Password.Encrypt("demo-api-key-1"), lastDownload = lastDownload },
                new SnapAddyAccount { Name = "Außendienst", apiKey = CL_Secure_Password.Encrypt("demo-api-key-2") },
            };

            // The first store gives each object its ID, and the second store of the same objects
            // must update those rows: the loaded list still has two entries with the same IDs in
            // the same order.
            database.StoreAllAccounts(accounts);
            accounts[1].lastDownload = lastDownload.AddDays(1);
            database.StoreAllAccounts(accounts);

            List<SnapAddyAccount> loaded = database.LoadAllAccounts();
            Assert.Equal(new[] { "Messe", "Außendienst" }, loaded.Select(a => a.Name));
            Assert.Equal(accounts.Select(a => a.ID), loaded.Select(a => a.ID));
            // The apikey column holds the encrypted form, so the plain key never appears in the
            // table; decrypting the loaded value gives it back.
            Assert.NotEqual("demo-api-key-1", cobra.Scalar($"SELECT apikey FROM CL_snapaddy_Accounts WHERE ID = {accounts[0].ID}"));
            Assert.Equal("demo-api-key-1", CL_Secure_Password.Decrypt(loaded[0].apiKey));
            Assert.Equal(lastDownload, loaded[0].lastDownload);
            // The change made between the two store calls reaches the second account's row.
            Assert.Equal(lastDownload.AddDays(1), loaded[1].lastDownload);
        }

        [Fact]
        public void ANewAccountStoredWithSeveralMappingsGetsOneRow()
        {
            var manager = new ProgrammManager(cobra.Uow);
            manager.CheckAndFixDatabaseTables(manager.UpdatedTable);
            var account = new SnapAddyAccount { Name = "Hausmesse" };

            // Both mappings point to the same unsaved account object, so storing them must insert
            // that account only once.
            new DatabaseManager(cobra.Uow).StoreAllAccountsByMapping(new List<SnapAddyMapping>
            {
                new SnapAddyMapping(account, new CobraField(), new Field()),
                new SnapAddyMapping(account, new CobraField(), new Field()),
            });

            Assert.Equal(1, Count("SELECT COUNT(*) FROM CL_snapaddy_Accounts WHERE Name = 'Hausmesse'"));
            // The ID written back to the object must match the row's ID, which is read through
            // Count because the column is an integer.
            Assert.Equal(account.ID, Count("SELECT ID FROM CL_snapaddy_Accounts WHERE Name = 'Hausmesse'"));
        }
    }
}
