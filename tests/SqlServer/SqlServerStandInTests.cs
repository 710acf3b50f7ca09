// Tests of the SQL Server stand-in's T-SQL translation, through System.Data.SqlClient as the add-in uses it.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;

namespace Tests.SqlServer
{
    [Collection("SqlServer")]
    public class SqlServerStandInTests
    {
        private readonly SqlServerFixture server;

        public SqlServerStandInTests(SqlServerFixture server)
        {
            this.server = server;
        }

        private static object Scalar(SqlConnection c, string sql, params (string Name, object Value)[] parameters)
        {
            using (var cmd = new SqlCommand(sql, c))
            {
                foreach (var p in parameters)
                {
                    cmd.Parameters.AddWithValue(p.Name, p.Value ?? DBNull.Value);
                }
                return cmd.ExecuteScalar();
            }
        }

        private static int Exec(SqlConnection c, string sql, params (string Name, object Value)[] parameters)
        {
            using (var cmd = new SqlCommand(sql, c))
            {
                foreach (var p in parameters)
                {
                    cmd.Parameters.AddWithValue(p.Name, p.Value ?? DBNull.Value);
                }
                return cmd.ExecuteNonQuery();
            }
        }

        private static List<object[]> Rows(SqlConnection c, string sql)
        {
            var rows = new List<object[]>();
            using (var cmd = new SqlCommand(sql, c))
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            }
            return rows;
        }

        [Fact]
        public void ThreePartNamesReachBothDatabasesAndUseSwitches()
        {
            using (var c = server.Open())
            {
                Assert.Equal(3, Scalar(c, "SELECT COUNT(*) FROM [COBRA_SYSTEM].[dbo].[ContactTypes] WHERE IsEnable = 1"));
                Exec(c, "CREATE TABLE [COBRA_SYSTEM].[dbo].[T_Cross] ([ID] [int] NOT NULL, [Name] [nvarchar](50) NULL)");
                Exec(c, "INSERT INTO COBRA_SYSTEM.dbo.T_Cross (ID, Name) VALUES (1, 'Max')");
                Assert.Equal("Mustermann", Scalar(c, "SELECT A.LASTNAME0 FROM [COBRA].[dbo].[ADDRESSES] A JOIN COBRA_SYSTEM..T_Cross X ON X.Name = A.FIRSTNAME0"));

                Exec(c, "USE [COBRA_SYSTEM]");
                Assert.Equal("COBRA_SYSTEM", c.Database);
                Assert.Equal(1, Scalar(c, "SELECT COUNT(*) FROM sys.tables WHERE name = 't_cross'"));
                Assert.Equal(5, Scalar(c, "SELECT COUNT(*) FROM [COBRA].[dbo].[ADDRESSES]"));

                // A database named for the first time becomes a new file.
                Exec(c, "CREATE TABLE [NEWDB].[dbo].[T_New] (ID int)");
                Assert.Equal(0, Scalar(c, "SELECT COUNT(*) FROM NEWDB.dbo.T_New"));
            }
            // The pooled connection is reset to the login database.
            using (var c = server.Open())
            {
                Assert.Equal("COBRA", c.Database);
                Assert.Equal(5, Scalar(c, "SELECT COUNT(*) FROM ADDRESSES"));
            }
        }

        [Fact]
        public void TopIfExistsAndIntegerScalars()
        {
            using (var c = server.Open())
            {
                var top = Rows(c, "SELECT TOP 2 ID, LASTNAME0 FROM ADDRESSES ORDER BY ID DESC");
                Assert.Equal(new object[] { 5, 4 }, new[] { top[0][0], top[1][0] });
                Assert.Equal("TEXT1", Scalar(c, "SELECT LOGICAL_NAME FROM AP_FIELDINFOS WHERE ID = (SELECT TOP 1 ID FROM AP_FIELDINFOS WHERE LOGICAL_NAME LIKE 'TEXT%' ORDER BY ID)"));

                const string exists = "IF EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @tableName) SELECT 1 ELSE SELECT 0";
                Assert.Equal(1, (int)Scalar(c, exists, ("@tableName", "addresses")));
                Assert.Equal(0, (int)Scalar(c, exists, ("@tableName", "CL_Missing")));
                Assert.Equal(1, (int)Scalar(c, "IF((SELECT COUNT(*) FROM ADDRESSES) > 3) SELECT 1 ELSE SELECT 0"));
                Assert.Equal(1, (int)Scalar(c, "SELECT COUNT(*) FROM [dbo].[sysobjects] WHERE [name] = 'CONTACTS' AND [type] = 'U'"));
            }
        }

        [Fact]
        public void CreateTableWithIdentityReportsScopeIdentityAndSchema()
        {
            using (var c = server.Open())
            {
                Exec(c, "USE [COBRA]SET ANSI_NULLS ON SET QUOTED_IDENTIFIER ON CREATE TABLE [dbo].[CL_Test_Accounts](\r\n"
                    + "[ID] [int] IDENTITY(1,1) NOT NULL,\n[Name] nvarchar(max) NOT NULL,\n[lastDownload] [datetime] NULL,\n[custom] [bit] NULL\r\n"
                    + ",PRIMARY KEY CLUSTERED ([ID] ASC)WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, "
                    + "ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
                const string insert = "insert into CL_Test_Accounts (NAME,lastDownload) values (@name,@lastDownload); SELECT SCOPE_IDENTITY();";
                Assert.Equal(1, Convert.ToInt32(Scalar(c, insert, ("@name", "a"), ("@lastDownload", null))));
                Assert.Equal(2, Convert.ToInt32(Scalar(c, insert, ("@name", "b"), ("@lastDownload", null))));

                var columns = Rows(c, "SELECT COLUMN_NAME, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH FROM [COBRA].INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'CL_Test_Accounts' ORDER BY ORDINAL_POSITION");
                Assert.Equal(new[] { "int", "nvarchar", "datetime", "bit" }, columns.ConvertAll(r => (string)r[1]));
                Assert.Equal(-1, columns[1][2]);
                const string keys = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS AS TC JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE AS KU "
                    + "ON TC.CONSTRAINT_TYPE = 'PRIMARY KEY' AND TC.CONSTRAINT_NAME = KU.CONSTRAINT_NAME AND KU.TABLE_NAME = @tableName";
                Assert.Equal(1, (int)Scalar(c, keys, ("@tableName", "CL_TEST_ACCOUNTS")));
            }
        }

        [Fact]
        public void AddedConstraintsShowInInformationSchema()
        {
            using (var c = server.Open())
            {
                Exec(c, "CREATE TABLE CL_Test_Map ([ID] [int] IDENTITY(1,1) NOT NULL, [accountId] [int] NULL) ON [PRIMARY]");
                Exec(c, "CREATE TABLE CL_Test_Acc ([ID] [int] NOT NULL, [Name] nvarchar(50) NULL)");
                Exec(c, "ALTER TABLE CL_Test_Acc ADD CONSTRAINT PK_CL_Test_Acc_ID PRIMARY KEY (ID)");
                Exec(c, "ALTER TABLE [dbo].[CL_Test_Map] WITH CHECK ADD CONSTRAINT [FK_Map_Acc] FOREIGN KEY([accountId]) REFERENCES [dbo].[CL_Test_Acc] ([ID]) ON DELETE CASCADE "
                    + "ALTER TABLE [dbo].[CL_Test_Map] CHECK CONSTRAINT [FK_Map_Acc]");
                Exec(c, "ALTER TABLE CL_Test_Map ADD note nvarchar(255) NULL");

                const string fk = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS RC JOIN INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE CCU "
                    + "ON RC.CONSTRAINT_NAME = CCU.CONSTRAINT_NAME WHERE CCU.TABLE_NAME = @tableName AND CCU.COLUMN_NAME = @columnName AND RC.UNIQUE_CONSTRAINT_NAME IN ("
                    + "SELECT CONSTRAINT_NAME FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE TABLE_NAME = @referenceTableName AND CONSTRAINT_TYPE = 'PRIMARY KEY')";
                Assert.Equal(1, (int)Scalar(c, fk, ("@tableName", "CL_Test_Map"), ("@columnName", "accountId"), ("@referenceTableName", "CL_Test_Acc")));
                Assert.Equal("CASCADE", Scalar(c, "SELECT DELETE_RULE FROM INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS WHERE CONSTRAINT_NAME = 'FK_Map_Acc'"));
                Assert.Equal(1, (int)Scalar(c, "SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'CL_Test_Map' AND COLUMN_NAME = 'NOTE'"));
            }
        }

        [Fact]
        public void DatesBitsAndTextCompareLikeSqlServer()
        {
            using (var c = server.Open())
            {
                var when = new DateTime(2025, 3, 4, 10, 20, 30);
                Exec(c, "INSERT INTO CONTACTS (SUPERID, ART, TEXT1, DATECREATE) VALUES (@id, @art, @q, @created)", ("@id", 3), ("@art", "TE"), ("@q", "Q-77"), ("@created", when));
                Assert.Equal(when, Scalar(c, "SELECT DATECREATE FROM CONTACTS WHERE TEXT1 = @q", ("@q", "q-77")));
                Assert.Equal(1, Scalar(c, "SELECT COUNT(*) FROM CONTACTS WHERE DATECREATE >= @from", ("@from", when.AddSeconds(-1))));
                // Culture-formatted literals, as CobraManager builds them.
                Assert.Equal("Jansen", Scalar(c, "SELECT distinct AD.LASTNAME0 FROM CONTACTS CO left join ADDRESSES AD ON CO.SUPERID = AD.ID "
                    + "WHERE CO.TEXT1 ='Q-77' AND Co.DATECREATE >= '03/04/2025 00:00:00' AND CO.DATECREATE < '04.03.2025 23:59:59';"));

                Assert.Equal(1, Scalar(c, "SELECT COUNT(*) FROM ADDRESSES WHERE LASTNAME0 = 'MUSTERMANN' AND CITY0 LIKE 'ber%'"));
                Assert.Equal(true, Scalar(c, "SELECT INACTIVE FROM ADDRESSES WHERE LASTNAME0 = 'Schmidt'"));
                Assert.Equal(2, Scalar(c, "SELECT LEN(ISNULL(NULL, 'ab  ')) + CAST('0' AS int)"));
                Assert.Equal("True", Scalar(c, "SELECT PropertyValue FROM [COBRA].[dbo].[DMS_SETTINGS] WHERE PropertyName = 'isactive'"));
            }
        }

        [Fact]
        public void RejectedStatementsRaiseSqlException()
        {
            using (var c = server.Open())
            {
                Assert.Equal(208, Assert.Throws<SqlException>(() => Scalar(c, "SELECT * FROM NoSuchTable")).Number);
                Assert.Equal(137, Assert.Throws<SqlException>(() => Scalar(c, "SELECT @missing")).Number);
                Assert.Throws<SqlException>(() => Exec(c, "CREATE TRIGGER TR_X on [dbo].[ADDRESSES] AFTER UPDATE AS BEGIN SELECT 1 END"));
                Assert.Throws<SqlException>(() => Exec(c, "INSERT INTO T (a) SELECT a FROM OPENROWSET('ADSDSOObject','adsdatasource;', 'SELECT a FROM x')"));
                Assert.Throws<SqlException>(() => Scalar(c, "SELECT value_in_use FROM sys.configurations WHERE name = 'Ad Hoc Distributed Queries'"));
                // The connection stays usable after an error.
                Assert.Equal(5, Scalar(c, "SELECT COUNT(*) FROM ADDRESSES"));
            }
        }
    }
}
