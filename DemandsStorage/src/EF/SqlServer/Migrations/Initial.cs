/*
 * Creates the whole starting SQL Server schema for the document store and removes it again. Up
 * creates tables in dependency order: first the tables with no foreign keys, then those that
 * reference Documents, Roles or Users, then those that reference DiscussionMessages or
 * DocumentHistoryItems. That order guarantees every principal table exists before a constraint
 * names it. After the tables it adds the secondary indexes, two of which become clustered indexes
 * in place of nonclustered primary keys, and it calls CreateNumbering last. Down runs
 * DropNumbering first, then drops child tables before their parents and ends with Documents.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Demands.Storage.EF.SqlServer.Migrations
{
    /// <inheritdoc />
    public partial class Initial : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The tables from here through UserSettings declare no foreign keys, so their order
            // among themselves does not matter, but they must all come before the keyed tables
            // further down. DeclensionCorrections keeps one row of case forms per Nominative and
            // TextType pair, which the filtered unique index created near the end enforces.
            migrationBuilder.CreateTable(
                name: "DeclensionCorrections",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TextType = table.Column<int>(type: "int", nullable: false),
                    Nominative = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    Genitive = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Dative = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Accusative = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Instrumental = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Prepositional = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DeclensionCorrections", x => x.Id);
                });

            // Access events per document, stored with the profile as flat columns. There is no
            // foreign key to Documents, so any DocumentId value is accepted, and deleting a
            // document leaves its access rows in place.
            migrationBuilder.CreateTable(
                name: "DocumentAccessHistory",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ProfileAppointmentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ProfileType = table.Column<int>(type: "int", nullable: false),
                    ProfileRealEmployeeId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Event = table.Column<int>(type: "int", nullable: false),
                    Time = table.Column<DateTime>(type: "datetime2", nullable: false),
                    AttachmentId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    AttachmentName = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: true)
                },
                constraints: table =>
                {
                    // The primary key is made nonclustered so that
                    // IX_DocumentAccessHistory_DocumentId_Time, created below, can be the
                    // clustered index. Rows are then stored grouped by document and ordered by
                    // Time within each document. A table can have only one clustered index, so
                    // this annotation and that one must be changed together.
                    table.PrimaryKey("PK_DocumentAccessHistory", x => x.Id)
                        .Annotation("SqlServer:Clustered", false);
                });

            // Principal table for most foreign keys in this migration, so it is created before
            // every table that references it and dropped last in Down. Versions is NOT NULL with a
            // database default of '{}', so an INSERT that omits Versions stores an empty JSON
            // object instead of failing. DocumentJson has no default and must always be supplied.
            migrationBuilder.CreateTable(
                name: "Documents",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Title = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Number = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    DocumentJson = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    State = table.Column<int>(type: "int", nullable: false),
                    TypeId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CorrespondenceReferenceNumber = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CorrespondenceContractorId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CorrespondenceReferenceDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    PurchasingId = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Versions = table.Column<string>(type: "nvarchar(max)", nullable: false, defaultValue: "{}")
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Documents", x => x.Id);
                });

            // SHA256 is varbinary(32), which is the length of a SHA-256 digest, and it is
            // required, as are both JSON columns. The table has no foreign key, so the database
            // does not tie a snapshot to any Documents row.
            migrationBuilder.CreateTable(
                name: "DocumentSnapshots",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DocumentSnapshotJson = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    DeltaJsonDiff = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    SHA256 = table.Column<byte[]>(type: "varbinary(32)", maxLength: 32, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentSnapshots", x => x.Id);
                });

            // Holds one JSON value per Id with a required UpdateTime. No foreign key links it to
            // DocumentTypes.
            migrationBuilder.CreateTable(
                name: "DocumentTypeConfigurations",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    UpdateTime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ValueJson = table.Column<string>(type: "nvarchar(max)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentTypeConfigurations", x => x.Id);
                });

            // Name is required and limited to 200 characters, and Category may be null. There is
            // no unique index on Name, so the database accepts two types with the same name.
            migrationBuilder.CreateTable(
                name: "DocumentTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: false),
                    Category = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentTypes", x => x.Id);
                });

            // The author is stored as three flat columns (profile type, appointment, real
            // employee) instead of a reference. The same pattern is used for the Profile, Sender,
            // Editor, Reader and Initiator columns elsewhere, and none of them is checked against
            // any table. ScheduleStartTime and SchedulePeriod are required, while LastCreateTime
            // may stay null.
            migrationBuilder.CreateTable(
                name: "PeriodicDocuments",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    AuthorProfileType = table.Column<int>(type: "int", nullable: false),
                    AuthorProfileAppointmentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    AuthorProfileRealEmployeeId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    BlueprintJson = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ScheduleStartTime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    SchedulePeriod = table.Column<int>(type: "int", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    LastCreateTime = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PeriodicDocuments", x => x.Id);
                });

            // Both JSON columns are required and capped at nvarchar(4000). A serialized value
            // longer than 4000 characters makes the INSERT or UPDATE fail rather than being stored
            // in part.
            migrationBuilder.CreateTable(
                name: "Registries",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: false),
                    Description = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: true),
                    RetroactiveRegistrationStrategyJson = table.Column<string>(type: "nvarchar(4000)", maxLength: 4000, nullable: false),
                    NumberComponentsJson = table.Column<string>(type: "nvarchar(4000)", maxLength: 4000, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Registries", x => x.Id);
                });

            // Roles and Users keep a normalized copy of the name, and Users also of the email,
            // next to the display value. The indexes created at the end are on the normalized
            // columns only, so those are the ones with uniqueness rules.
            migrationBuilder.CreateTable(
                name: "Roles",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: true),
                    NormalizedName = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: true),
                    ConcurrencyStamp = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Roles", x => x.Id);
                });

            // EmployeeId is required, but it has no foreign key and no index in this schema. Name
            // and TokensJson may be null, and IsDeleted is a plain required bit.
            migrationBuilder.CreateTable(
                name: "SearchQueries",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    CreateTime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    EmployeeId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TokensJson = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SearchQueries", x => x.Id);
                });

            // Both ProfileId and EmployeeId are required Guids with no foreign key or index.
            // SectionJson may be null.
            migrationBuilder.CreateTable(
                name: "Sections",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ProfileId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    EmployeeId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    SectionJson = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Sections", x => x.Id);
                });

            // PasswordExpirationEnabled has a database default of true, so an INSERT that leaves
            // that column out turns expiry on. LockoutEnd is the only datetimeoffset column in the
            // schema, and every other timestamp here is datetime2 with no offset.
            // AccessFailedCount and the boolean flags are NOT NULL.
            migrationBuilder.CreateTable(
                name: "Users",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    LastPasswordChangedTime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    PasswordExpirationEnabled = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    UserName = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: true),
                    NormalizedUserName = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: true),
                    Email = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: true),
                    NormalizedEmail = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: true),
                    EmailConfirmed = table.Column<bool>(type: "bit", nullable: false),
                    PasswordHash = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SecurityStamp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ConcurrencyStamp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PhoneNumber = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PhoneNumberConfirmed = table.Column<bool>(type: "bit", nullable: false),
                    TwoFactorEnabled = table.Column<bool>(type: "bit", nullable: false),
                    LockoutEnd = table.Column<DateTimeOffset>(type: "datetimeoffset", nullable: true),
                    LockoutEnabled = table.Column<bool>(type: "bit", nullable: false),
                    AccessFailedCount = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Users", x => x.Id);
                });

            // The key is EmployeeId itself rather than a surrogate Id, so the database allows at
            // most one settings row per employee. A second insert for the same EmployeeId violates
            // PK_UserSettings. ValueJson is required and limited to 4000 characters.
            migrationBuilder.CreateTable(
                name: "UserSettings",
                columns: table => new
                {
                    EmployeeId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ValueJson = table.Column<string>(type: "nvarchar(4000)", maxLength: 4000, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UserSettings", x => x.EmployeeId);
                });

            // First table with a foreign key. From here on, each CreateTable names a principal
            // table that has already been created above. Drafts store the author as flat profile
            // columns, the same as PeriodicDocuments.
            migrationBuilder.CreateTable(
                name: "CommandDrafts",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreateTime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    LastEditTime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CommandType = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ValueJson = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AuthorProfileType = table.Column<int>(type: "int", nullable: false),
                    AuthorProfileRealEmployeeId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    AuthorProfileAppointmentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CommandDrafts", x => x.Id);
                    // Cascade: deleting a Documents row deletes its drafts in the same statement.
                    // DocumentId is required, so every draft belongs to exactly one document.
                    table.ForeignKey(
                        name: "FK_CommandDrafts_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Messages in a document's discussion. AttachmentsCount sits next to AttachmentsJson,
            // and nothing in the schema keeps the two consistent. UpdateTime and DeleteTime are
            // nullable, while CreateTime is required.
            migrationBuilder.CreateTable(
                name: "DiscussionMessages",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Text = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreateTime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateTime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    DeleteTime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    SenderProfileRealEmployeeId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    SenderProfileType = table.Column<int>(type: "int", nullable: false),
                    SenderProfileAppointmentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    AttachmentsJson = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AttachmentsCount = table.Column<int>(type: "int", nullable: false),
                    QuoteId = table.Column<Guid>(type: "uniqueidentifier", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DiscussionMessages", x => x.Id);
                    // Self-reference: QuoteId points at another row of this table and is null when
                    // a message quotes nothing. No onDelete is given, so the action is NoAction,
                    // and deleting a message that another message still quotes fails until that
                    // QuoteId is cleared. SQL Server rejects cascading actions on a
                    // self-referencing foreign key because they form a cycle.
                    table.ForeignKey(
                        name: "FK_DiscussionMessages_DiscussionMessages_QuoteId",
                        column: x => x.QuoteId,
                        principalTable: "DiscussionMessages",
                        principalColumn: "Id");
                    // The document link, unlike the quote link, cascades, so a document's messages
                    // are deleted with it.
                    table.ForeignKey(
                        name: "FK_DiscussionMessages_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Editor-made corrections to a document, stored as JSON together with the editor's
            // flat profile columns.
            migrationBuilder.CreateTable(
                name: "DocumentCorrections",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ValueJson = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    EditorProfileType = table.Column<int>(type: "int", nullable: false),
                    EditorProfileRealEmployeeId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    EditorProfileAppointmentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentCorrections", x => x.Id);
                    // Deleting the document deletes its corrections.
                    table.ForeignKey(
                        name: "FK_DocumentCorrections_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Version is a required int, but there is no unique index on DocumentId and Version,
            // so the database accepts two snapshots with the same version for one document.
            migrationBuilder.CreateTable(
                name: "DocumentDiffSnapshots",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ValueJson = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Time = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Version = table.Column<int>(type: "int", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentDiffSnapshots", x => x.Id);
                    table.ForeignKey(
                        name: "FK_DocumentDiffSnapshots_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // VersionId is an identity column (seed 1, increment 1) even though Id is the key. SQL
            // Server fills it on insert, and it normally cannot be supplied by the client. The
            // counter is table-wide, not per document. For example, if document A gets item 1 and
            // document B then gets an item, B's item is 2 and A's next item is 3.
            migrationBuilder.CreateTable(
                name: "DocumentHistoryItems",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ProfileRealEmployeeId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ProfileType = table.Column<int>(type: "int", nullable: false),
                    ProfileAppointmentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CommandType = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    CommandJson = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Date = table.Column<DateTime>(type: "datetime2", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    VersionId = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1")
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentHistoryItems", x => x.Id);
                    // Cascade from Documents. ProfileHistoryItemRecords references this table
                    // without a delete action, so a history item that a record still points at
                    // cannot be removed.
                    table.ForeignKey(
                        name: "FK_DocumentHistoryItems_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // DocumentId and EmployeeId have no unique constraint together, so the database allows
            // more than one settings row for the same employee and document.
            // DiscussionNotificationBehavior is a nullable int.
            migrationBuilder.CreateTable(
                name: "DocumentNotificationSettings",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DiscussionNotificationBehavior = table.Column<int>(type: "int", nullable: true),
                    EmployeeId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // Nonclustered so that IX_DocumentNotificationSettings_DocumentId, created
                    // below, can be clustered and store each document's settings rows together.
                    table.PrimaryKey("PK_DocumentNotificationSettings", x => x.Id)
                        .Annotation("SqlServer:Clustered", false);
                    table.ForeignKey(
                        name: "FK_DocumentNotificationSettings_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each row links a source document to a target document, with a required Type and
            // ChainId. Both ends are foreign keys to Documents, and each gets its own index below
            // so relations can be found from either side. ChainId has no index or constraint.
            migrationBuilder.CreateTable(
                name: "DocumentRelations",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    SourceId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TargetId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Type = table.Column<int>(type: "int", nullable: false),
                    ChainId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentRelations", x => x.Id);
                    // One foreign key per end of the relation, and both reference Documents.Id.
                    table.ForeignKey(
                        name: "FK_DocumentRelations_Documents_SourceId",
                        column: x => x.SourceId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_DocumentRelations_Documents_TargetId",
                        column: x => x.TargetId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // HolderId is nullable while HolderType is required. Tags reach their document through
            // DocumentId, and deleting the document deletes them.
            migrationBuilder.CreateTable(
                name: "Tags",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Text = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    HolderId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    HolderType = table.Column<int>(type: "int", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Tags", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Tags_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Uses an int identity key, unlike the Guid keys elsewhere. The first row gets 1, and
            // each insert takes the next value.
            migrationBuilder.CreateTable(
                name: "RoleClaims",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    RoleId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ClaimType = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ClaimValue = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_RoleClaims", x => x.Id);
                    // Deleting a role deletes its claims.
                    table.ForeignKey(
                        name: "FK_RoleClaims_Roles_RoleId",
                        column: x => x.RoleId,
                        principalTable: "Roles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Stores earlier password hashes per user. The schema sets no limit on how many rows a
            // user can have. Deleting the user deletes them.
            migrationBuilder.CreateTable(
                name: "PasswordHistoryItems",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    PasswordHash = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreateTime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UserId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PasswordHistoryItems", x => x.Id);
                    table.ForeignKey(
                        name: "FK_PasswordHistoryItems_Users_UserId",
                        column: x => x.UserId,
                        principalTable: "Users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The key is the token string itself, up to 150 characters, so a token value can be
            // stored only once. A second insert with the same Token violates PK_RefreshTokens.
            // Used and Invalidated are separate required flags, and UserId gets its own index
            // below.
            migrationBuilder.CreateTable(
                name: "RefreshTokens",
                columns: table => new
                {
                    Token = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: false),
                    JwtId = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: true),
                    CreateTime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ExpirationTime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Used = table.Column<bool>(type: "bit", nullable: false),
                    Invalidated = table.Column<bool>(type: "bit", nullable: false),
                    UserId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // The primary key is a string rather than a Guid, so lookups by token use this
                    // clustered key directly.
                    table.PrimaryKey("PK_RefreshTokens", x => x.Token);
                    table.ForeignKey(
                        name: "FK_RefreshTokens_Users_UserId",
                        column: x => x.UserId,
                        principalTable: "Users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "UserClaims",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    UserId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ClaimType = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ClaimValue = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UserClaims", x => x.Id);
                    table.ForeignKey(
                        name: "FK_UserClaims_Users_UserId",
                        column: x => x.UserId,
                        principalTable: "Users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The composite key (LoginProvider, ProviderKey) lets one external login map to only
            // one user, while one user may have several logins. Both key columns are
            // nvarchar(450), not max, because max columns cannot be key columns.
            migrationBuilder.CreateTable(
                name: "UserLogins",
                columns: table => new
                {
                    LoginProvider = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    ProviderKey = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    ProviderDisplayName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UserId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UserLogins", x => new { x.LoginProvider, x.ProviderKey });
                    table.ForeignKey(
                        name: "FK_UserLogins_Users_UserId",
                        column: x => x.UserId,
                        principalTable: "Users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Join table between Users and Roles. The composite key prevents the same role being
            // granted twice to one user. Because the key starts with UserId, a separate index on
            // RoleId is created below for lookups by role. Deleting either the user or the role
            // deletes the link.
            migrationBuilder.CreateTable(
                name: "UsersRoles",
                columns: table => new
                {
                    UserId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    RoleId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UsersRoles", x => new { x.UserId, x.RoleId });
                    table.ForeignKey(
                        name: "FK_UsersRoles_Roles_RoleId",
                        column: x => x.RoleId,
                        principalTable: "Roles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_UsersRoles_Users_UserId",
                        column: x => x.UserId,
                        principalTable: "Users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The three-column key allows one value per user, provider and token name. Saving the
            // same combination again must update the row, because a second insert violates
            // PK_UserTokens.
            migrationBuilder.CreateTable(
                name: "UserTokens",
                columns: table => new
                {
                    UserId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    LoginProvider = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    Value = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UserTokens", x => new { x.UserId, x.LoginProvider, x.Name });
                    table.ForeignKey(
                        name: "FK_UserTokens_Users_UserId",
                        column: x => x.UserId,
                        principalTable: "Users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // One row per recorded read of a message. There is no unique index on MessageId and
            // the reader columns, so the same reader can be recorded more than once. Deleting the
            // message deletes its readouts.
            migrationBuilder.CreateTable(
                name: "DiscussionMessageReadouts",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ReaderProfileRealEmployeeId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ReaderProfileType = table.Column<int>(type: "int", nullable: false),
                    ReaderProfileAppointmentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ReadDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    MessageId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DiscussionMessageReadouts", x => x.Id);
                    table.ForeignKey(
                        name: "FK_DiscussionMessageReadouts_DiscussionMessages_MessageId",
                        column: x => x.MessageId,
                        principalTable: "DiscussionMessages",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // ReceiverId is nullable while Type is required. The foreign key column is named
            // Message_Id, and that exact name is used by its constraint and index.
            migrationBuilder.CreateTable(
                name: "DiscussionMessageReceivers",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Type = table.Column<int>(type: "int", nullable: false),
                    ReceiverId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Message_Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DiscussionMessageReceivers", x => x.Id);
                    table.ForeignKey(
                        name: "FK_DiscussionMessageReceivers_DiscussionMessages_Message_Id",
                        column: x => x.Message_Id,
                        principalTable: "DiscussionMessages",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Created last because it references DocumentHistoryItems. DocumentId is required but
            // has no foreign key, so deleting a document does not remove these rows through the
            // database. The initiator, receiver and org-unit values are flat columns that no table
            // constrains.
            migrationBuilder.CreateTable(
                name: "ProfileHistoryItemRecords",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Date = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Subtitle = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Number = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Type = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DocumentTypeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    IsRead = table.Column<bool>(type: "bit", nullable: true),
                    DocumentHistoryItemId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    DocumentHistoryItemJson = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    InitiatorEmployeeId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    InitiatorAppointmentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    InitiatorProfileType = table.Column<int>(type: "int", nullable: false),
                    ReceiverEmployeeId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ReceiverAppointmentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ReceiverProfileType = table.Column<int>(type: "int", nullable: false),
                    FromOrgUnitId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ToOrgUnitIdsListJson = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProfileHistoryItemRecords", x => x.Id);
                    // DocumentHistoryItemId is nullable and has no delete action, so a record may
                    // exist with no history item. A history item that is still referenced cannot
                    // be deleted while this reference exists.
                    table.ForeignKey(
                        name: "FK_ProfileHistoryItemRecords_DocumentHistoryItems_DocumentHistoryItemId",
                        column: x => x.DocumentHistoryItemId,
                        principalTable: "DocumentHistoryItems",
                        principalColumn: "Id");
                });

            // Indexes on foreign key columns start here. SQL Server does not create them
            // automatically, and without them, joins from a parent to its children and each
            // cascade delete would scan the child table.
            migrationBuilder.CreateIndex(
                name: "IX_CommandDrafts_DocumentId",
                table: "CommandDrafts",
                column: "DocumentId");

            // Unique only where Nominative is not null, so any number of rows with a null
            // Nominative are allowed. For example, ("x", 1) twice is rejected, while ("x", 1) and
            // ("x", 2) are both accepted.
            migrationBuilder.CreateIndex(
                name: "IX_DeclensionCorrections_Nominative_TextType",
                table: "DeclensionCorrections",
                columns: new[] { "Nominative", "TextType" },
                unique: true,
                filter: "[Nominative] IS NOT NULL");

            // Supports cascade deletes and lookups from a message to its readouts.
            migrationBuilder.CreateIndex(
                name: "IX_DiscussionMessageReadouts_MessageId",
                table: "DiscussionMessageReadouts",
                column: "MessageId");

            // Index on the Message_Id foreign key so a message's receivers can be found without a
            // scan.
            migrationBuilder.CreateIndex(
                name: "IX_DiscussionMessageReceivers_Message_Id",
                table: "DiscussionMessageReceivers",
                column: "Message_Id");

            migrationBuilder.CreateIndex(
                name: "IX_DiscussionMessages_DocumentId",
                table: "DiscussionMessages",
                column: "DocumentId");

            // Index on the nullable QuoteId. NoAction checks use it to find quoting messages when
            // a message is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_DiscussionMessages_QuoteId",
                table: "DiscussionMessages",
                column: "QuoteId");

            // Composite lookup index whose leading column is DocumentId. It serves filters on
            // DocumentId alone or narrowed by the profile columns in this order, and then Event.
            // It does not help a query that filters on Event alone.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentAccessHistory_DocumentId_ProfileAppointmentId_ProfileRealEmployeeId_ProfileType_Event",
                table: "DocumentAccessHistory",
                columns: new[] { "DocumentId", "ProfileAppointmentId", "ProfileRealEmployeeId", "ProfileType", "Event" });

            // Clustered but not unique, so SQL Server adds a hidden uniquifier to rows that share
            // DocumentId and Time. It can be clustered only because PK_DocumentAccessHistory was
            // created nonclustered above.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentAccessHistory_DocumentId_Time",
                table: "DocumentAccessHistory",
                columns: new[] { "DocumentId", "Time" })
                .Annotation("SqlServer:Clustered", true);

            migrationBuilder.CreateIndex(
                name: "IX_DocumentCorrections_DocumentId",
                table: "DocumentCorrections",
                column: "DocumentId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentDiffSnapshots_DocumentId",
                table: "DocumentDiffSnapshots",
                column: "DocumentId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentHistoryItems_DocumentId",
                table: "DocumentHistoryItems",
                column: "DocumentId");

            // The second clustered index that replaces a nonclustered primary key. It is not
            // unique, so several settings rows per document are stored side by side.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentNotificationSettings_DocumentId",
                table: "DocumentNotificationSettings",
                column: "DocumentId")
                .Annotation("SqlServer:Clustered", true);

            // The two DocumentRelations indexes each cover one end of a relation, because the key
            // column is Id rather than either document.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentRelations_SourceId",
                table: "DocumentRelations",
                column: "SourceId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentRelations_TargetId",
                table: "DocumentRelations",
                column: "TargetId");

            // Lets a user's password history be read and cascade-deleted without a scan.
            migrationBuilder.CreateIndex(
                name: "IX_PasswordHistoryItems_UserId",
                table: "PasswordHistoryItems",
                column: "UserId");

            // Index on the nullable history item link. NoAction checks use it when a
            // DocumentHistoryItems row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_ProfileHistoryItemRecords_DocumentHistoryItemId",
                table: "ProfileHistoryItemRecords",
                column: "DocumentHistoryItemId");

            migrationBuilder.CreateIndex(
                name: "IX_RefreshTokens_UserId",
                table: "RefreshTokens",
                column: "UserId");

            migrationBuilder.CreateIndex(
                name: "IX_RoleClaims_RoleId",
                table: "RoleClaims",
                column: "RoleId");

            // Unique only for non-null values. Roles whose NormalizedName is null do not conflict,
            // but two roles with the same non-null normalized name are rejected.
            migrationBuilder.CreateIndex(
                name: "RoleNameIndex",
                table: "Roles",
                column: "NormalizedName",
                unique: true,
                filter: "[NormalizedName] IS NOT NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Tags_DocumentId",
                table: "Tags",
                column: "DocumentId");

            migrationBuilder.CreateIndex(
                name: "IX_UserClaims_UserId",
                table: "UserClaims",
                column: "UserId");

            migrationBuilder.CreateIndex(
                name: "IX_UserLogins_UserId",
                table: "UserLogins",
                column: "UserId");

            // Not unique, so the database lets two users share the same normalized email.
            migrationBuilder.CreateIndex(
                name: "EmailIndex",
                table: "Users",
                column: "NormalizedEmail");

            // Unique for non-null values only. A second user with the same non-null
            // NormalizedUserName is rejected, while any number of users may have it null.
            migrationBuilder.CreateIndex(
                name: "UserNameIndex",
                table: "Users",
                column: "NormalizedUserName",
                unique: true,
                filter: "[NormalizedUserName] IS NOT NULL");

            // The composite key of UsersRoles leads with UserId, so this separate index serves
            // lookups and cascade deletes by role.
            migrationBuilder.CreateIndex(
                name: "IX_UsersRoles_RoleId",
                table: "UsersRoles",
                column: "RoleId");

            // Runs after every table and index above exists, so anything it creates can rely on
            // the complete schema.
            CreateNumbering(migrationBuilder);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Runs before any table is dropped, the reverse of Up, where CreateNumbering runs
            // after everything else.
            DropNumbering(migrationBuilder);

            // Children are dropped before the tables they reference, because SQL Server refuses to
            // drop a table that a foreign key still points at. Dropping a table also removes its
            // indexes and its own foreign keys, so no DropIndex calls are needed.
            migrationBuilder.DropTable(
                name: "CommandDrafts");

            migrationBuilder.DropTable(
                name: "DeclensionCorrections");

            // DiscussionMessageReadouts and DiscussionMessageReceivers go before
            // DiscussionMessages, which both reference.
            migrationBuilder.DropTable(
                name: "DiscussionMessageReadouts");

            migrationBuilder.DropTable(
                name: "DiscussionMessageReceivers");

            migrationBuilder.DropTable(
                name: "DocumentAccessHistory");

            migrationBuilder.DropTable(
                name: "DocumentCorrections");

            migrationBuilder.DropTable(
                name: "DocumentDiffSnapshots");

            migrationBuilder.DropTable(
                name: "DocumentNotificationSettings");

            migrationBuilder.DropTable(
                name: "DocumentRelations");

            migrationBuilder.DropTable(
                name: "DocumentSnapshots");

            migrationBuilder.DropTable(
                name: "DocumentTypeConfigurations");

            migrationBuilder.DropTable(
                name: "DocumentTypes");

            migrationBuilder.DropTable(
                name: "PasswordHistoryItems");

            migrationBuilder.DropTable(
                name: "PeriodicDocuments");

            // ProfileHistoryItemRecords must be gone before DocumentHistoryItems is dropped
            // further down.
            migrationBuilder.DropTable(
                name: "ProfileHistoryItemRecords");

            migrationBuilder.DropTable(
                name: "RefreshTokens");

            migrationBuilder.DropTable(
                name: "Registries");

            migrationBuilder.DropTable(
                name: "RoleClaims");

            migrationBuilder.DropTable(
                name: "SearchQueries");

            migrationBuilder.DropTable(
                name: "Sections");

            migrationBuilder.DropTable(
                name: "Tags");

            // The claim, login, role-link and token tables go before Roles and Users, which they
            // reference.
            migrationBuilder.DropTable(
                name: "UserClaims");

            migrationBuilder.DropTable(
                name: "UserLogins");

            migrationBuilder.DropTable(
                name: "UserSettings");

            migrationBuilder.DropTable(
                name: "UsersRoles");

            migrationBuilder.DropTable(
                name: "UserTokens");

            // Only the principal tables remain from here. DiscussionMessages can be dropped now
            // that its readouts and receivers are gone, and its self-reference is removed with it.
            migrationBuilder.DropTable(
                name: "DiscussionMessages");

            migrationBuilder.DropTable(
                name: "DocumentHistoryItems");

            // Roles and Users can be dropped once UsersRoles, RoleClaims, UserClaims, UserLogins,
            // UserTokens, RefreshTokens and PasswordHistoryItems are gone.
            migrationBuilder.DropTable(
                name: "Roles");

            migrationBuilder.DropTable(
                name: "Users");

            // Documents goes last because every table with a foreign key to it has already been
            // dropped.
            migrationBuilder.DropTable(
                name: "Documents");
        }
    }
}
