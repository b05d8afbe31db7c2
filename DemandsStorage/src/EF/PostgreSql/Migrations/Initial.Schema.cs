/*
 * Builds and removes the whole database schema in one migration step. Up first creates the tables
 * that point at no other table, including Documents, Roles and Users, then the tables whose
 * foreign keys point at those or at DiscussionMessages and DocumentHistoryItems, then the indexes,
 * and last calls CreateNumbering for the number counters and procedures. Down runs the same work
 * backwards: it calls DropNumbering first and drops every referencing table before the table it
 * references, ending with Documents. Every foreign key to Documents, Users and Roles cascades on
 * delete. The key from messages to a quoted message and the key to DocumentHistoryItems have no
 * delete action.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace Demands.Storage.EF.PostgreSql.Migrations
{
    /// <summary>
    /// The tables of the model (as EF Core scaffolds them from <see cref="PostgreSqlDemandsContext"/>)
    /// and the numbering procedures of <c>PostgreSqlDocumentNumberDataService</c>.
    /// </summary>
    public partial class Initial
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The tables from here through UserSettings carry no foreign keys, so their order
            // among themselves is free. They must all exist before the tables further down, whose
            // keys point at Documents, Roles and Users. DeclensionCorrections keeps one text in
            // six case columns under an integer TextType. The unique index created further down
            // allows one row per Nominative and TextType pair.
            migrationBuilder.CreateTable(
                name: "DeclensionCorrections",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    TextType = table.Column<int>(type: "integer", nullable: false),
                    Nominative = table.Column<string>(type: "text", nullable: true),
                    Genitive = table.Column<string>(type: "text", nullable: true),
                    Dative = table.Column<string>(type: "text", nullable: true),
                    Accusative = table.Column<string>(type: "text", nullable: true),
                    Instrumental = table.Column<string>(type: "text", nullable: true),
                    Prepositional = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    // Like the other uuid keys here, Id has no database default, so every insert
                    // has to carry its own value.
                    table.PrimaryKey("PK_DeclensionCorrections", x => x.Id);
                });

            // An event log per document and profile. DocumentId is a plain uuid with no foreign
            // key, so these rows stay when their document is deleted, and nothing checks that the
            // document exists. An AttachmentName longer than 256 characters is refused by
            // PostgreSQL with an error, not cut.
            migrationBuilder.CreateTable(
                name: "DocumentAccessHistory",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uuid", nullable: false),
                    ProfileAppointmentId = table.Column<Guid>(type: "uuid", nullable: false),
                    ProfileType = table.Column<int>(type: "integer", nullable: false),
                    ProfileRealEmployeeId = table.Column<Guid>(type: "uuid", nullable: false),
                    Event = table.Column<int>(type: "integer", nullable: false),
                    Time = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    AttachmentId = table.Column<Guid>(type: "uuid", nullable: true),
                    AttachmentName = table.Column<string>(type: "character varying(256)", maxLength: 256, nullable: true)
                },
                constraints: table =>
                {
                    // Only the key is unique. Lookups go through the two composite indexes created
                    // further down.
                    table.PrimaryKey("PK_DocumentAccessHistory", x => x.Id);
                });

            // The principal of most foreign keys below, and each of them cascades. Deleting one
            // document removes its command drafts, discussion messages, corrections, diff
            // snapshots, history items, notification settings, relations and tags. TypeId,
            // CorrespondenceContractorId and PurchasingId carry no foreign key, so a document can
            // hold a type id that has no row in DocumentTypes.
            migrationBuilder.CreateTable(
                name: "Documents",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Title = table.Column<string>(type: "text", nullable: true),
                    Number = table.Column<string>(type: "character varying(50)", maxLength: 50, nullable: true),
                    CreateDate = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    DocumentJson = table.Column<string>(type: "text", nullable: false),
                    State = table.Column<int>(type: "integer", nullable: false),
                    TypeId = table.Column<Guid>(type: "uuid", nullable: false),
                    CorrespondenceReferenceNumber = table.Column<string>(type: "text", nullable: true),
                    CorrespondenceContractorId = table.Column<Guid>(type: "uuid", nullable: true),
                    CorrespondenceReferenceDate = table.Column<DateTime>(type: "timestamp without time zone", nullable: true),
                    PurchasingId = table.Column<string>(type: "text", nullable: true),
                    Versions = table.Column<string>(type: "text", nullable: false, defaultValue: "{}")
                },
                constraints: table =>
                {
                    // Versions is the one column here with a database default: a row inserted
                    // without it gets the text {}. DocumentJson, State, TypeId and the two dates
                    // are required with no default. A Number over 50 characters makes the insert
                    // fail.
                    table.PrimaryKey("PK_Documents", x => x.Id);
                });

            // Stands alone: no column names a document and no foreign key points here. A row is
            // removed only by code that knows its Id. SHA256 is sized at 32 bytes, the length of a
            // SHA-256 digest, but the column type is plain bytea, so PostgreSQL does not limit its
            // length.
            migrationBuilder.CreateTable(
                name: "DocumentSnapshots",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    DocumentSnapshotJson = table.Column<string>(type: "text", nullable: false),
                    DeltaJsonDiff = table.Column<string>(type: "text", nullable: false),
                    SHA256 = table.Column<byte[]>(type: "bytea", maxLength: 32, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentSnapshots", x => x.Id);
                });

            // Keyed by Id, with a required UpdateTime and ValueJson. No key links it to
            // DocumentTypes, so keeping the two tables consistent is up to the code that writes
            // them.
            migrationBuilder.CreateTable(
                name: "DocumentTypeConfigurations",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    UpdateTime = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    ValueJson = table.Column<string>(type: "text", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentTypeConfigurations", x => x.Id);
                });

            // Name is required and Category optional, each capped at 200 characters. No foreign
            // key points at this table, so deleting a type row affects no other row.
            migrationBuilder.CreateTable(
                name: "DocumentTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "character varying(200)", maxLength: 200, nullable: false),
                    Category = table.Column<string>(type: "character varying(200)", maxLength: 200, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentTypes", x => x.Id);
                });

            // The author is stored as three columns: profile type, appointment id and real
            // employee id. The same three-column profile recurs in CommandDrafts,
            // DiscussionMessages, DocumentCorrections, DocumentHistoryItems, DocumentAccessHistory
            // and DiscussionMessageReadouts, never with a foreign key. IsDeleted is an ordinary
            // column, so a row flagged by it stays in the table and readers have to filter on it.
            // LastCreateTime is the one nullable time here.
            migrationBuilder.CreateTable(
                name: "PeriodicDocuments",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    AuthorProfileType = table.Column<int>(type: "integer", nullable: false),
                    AuthorProfileAppointmentId = table.Column<Guid>(type: "uuid", nullable: false),
                    AuthorProfileRealEmployeeId = table.Column<Guid>(type: "uuid", nullable: false),
                    BlueprintJson = table.Column<string>(type: "text", nullable: true),
                    ScheduleStartTime = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    SchedulePeriod = table.Column<int>(type: "integer", nullable: false),
                    IsDeleted = table.Column<bool>(type: "boolean", nullable: false),
                    LastCreateTime = table.Column<DateTime>(type: "timestamp without time zone", nullable: true)
                },
                constraints: table =>
                {
                    // No index beyond this key is created, so searches by author or schedule read
                    // the whole table.
                    table.PrimaryKey("PK_PeriodicDocuments", x => x.Id);
                });

            // Name is required and capped at 100 characters. Both JSON columns are required and
            // capped at 4000 characters, and a longer value makes the insert or update fail. No
            // other table references a registry by key.
            migrationBuilder.CreateTable(
                name: "Registries",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "character varying(100)", maxLength: 100, nullable: false),
                    Description = table.Column<string>(type: "character varying(1000)", maxLength: 1000, nullable: true),
                    RetroactiveRegistrationStrategyJson = table.Column<string>(type: "character varying(4000)", maxLength: 4000, nullable: false),
                    NumberComponentsJson = table.Column<string>(type: "character varying(4000)", maxLength: 4000, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Registries", x => x.Id);
                });

            // RoleClaims and UsersRoles point here with cascading keys, so deleting a role also
            // deletes its claims and its assignments to users. Name and NormalizedName are
            // nullable. The unique index on NormalizedName is created further down.
            migrationBuilder.CreateTable(
                name: "Roles",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "character varying(256)", maxLength: 256, nullable: true),
                    NormalizedName = table.Column<string>(type: "character varying(256)", maxLength: 256, nullable: true),
                    ConcurrencyStamp = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Roles", x => x.Id);
                });

            // Rows are tied to EmployeeId with no foreign key and no index. IsDeleted is a flag
            // column, so a flagged query is still read back unless the reader filters it out.
            migrationBuilder.CreateTable(
                name: "SearchQueries",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: true),
                    IsDeleted = table.Column<bool>(type: "boolean", nullable: false),
                    CreateTime = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    EmployeeId = table.Column<Guid>(type: "uuid", nullable: false),
                    TokensJson = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SearchQueries", x => x.Id);
                });

            // ProfileId and EmployeeId are required uuids without keys or indexes. SectionJson may
            // be null.
            migrationBuilder.CreateTable(
                name: "Sections",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    ProfileId = table.Column<Guid>(type: "uuid", nullable: false),
                    EmployeeId = table.Column<Guid>(type: "uuid", nullable: false),
                    SectionJson = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Sections", x => x.Id);
                });

            // PasswordExpirationEnabled defaults to true in the database, so an insert that leaves
            // it out gets expiry switched on. The other required flags and AccessFailedCount have
            // no default. LockoutEnd is the only timestamp with time zone in this schema and maps
            // to DateTimeOffset. Every other time column has no zone, so its writers and readers
            // must agree on which zone they mean.
            migrationBuilder.CreateTable(
                name: "Users",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    LastPasswordChangedTime = table.Column<DateTime>(type: "timestamp without time zone", nullable: true),
                    PasswordExpirationEnabled = table.Column<bool>(type: "boolean", nullable: false, defaultValue: true),
                    UserName = table.Column<string>(type: "character varying(256)", maxLength: 256, nullable: true),
                    NormalizedUserName = table.Column<string>(type: "character varying(256)", maxLength: 256, nullable: true),
                    Email = table.Column<string>(type: "character varying(256)", maxLength: 256, nullable: true),
                    NormalizedEmail = table.Column<string>(type: "character varying(256)", maxLength: 256, nullable: true),
                    EmailConfirmed = table.Column<bool>(type: "boolean", nullable: false),
                    PasswordHash = table.Column<string>(type: "text", nullable: true),
                    SecurityStamp = table.Column<string>(type: "text", nullable: true),
                    ConcurrencyStamp = table.Column<string>(type: "text", nullable: true),
                    PhoneNumber = table.Column<string>(type: "text", nullable: true),
                    PhoneNumberConfirmed = table.Column<bool>(type: "boolean", nullable: false),
                    TwoFactorEnabled = table.Column<bool>(type: "boolean", nullable: false),
                    LockoutEnd = table.Column<DateTimeOffset>(type: "timestamp with time zone", nullable: true),
                    LockoutEnabled = table.Column<bool>(type: "boolean", nullable: false),
                    AccessFailedCount = table.Column<int>(type: "integer", nullable: false)
                },
                constraints: table =>
                {
                    // Six tables point at this key, all with cascade: PasswordHistoryItems,
                    // RefreshTokens, UserClaims, UserLogins, UsersRoles and UserTokens. Deleting a
                    // user removes all of their rows.
                    table.PrimaryKey("PK_Users", x => x.Id);
                });

            // The key is EmployeeId alone, so an employee has at most one settings row.
            // UserSettingsCache keys its dictionary the same way when it loads them all. ValueJson
            // is required and must fit in 4000 characters, or the write fails.
            migrationBuilder.CreateTable(
                name: "UserSettings",
                columns: table => new
                {
                    EmployeeId = table.Column<Guid>(type: "uuid", nullable: false),
                    ValueJson = table.Column<string>(type: "character varying(4000)", maxLength: 4000, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UserSettings", x => x.EmployeeId);
                });

            // The first table with a foreign key. It comes after Documents because PostgreSQL
            // needs the referenced table to exist when the key is created. CommandType and
            // ValueJson are both nullable.
            migrationBuilder.CreateTable(
                name: "CommandDrafts",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    CreateTime = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    LastEditTime = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    CommandType = table.Column<string>(type: "text", nullable: true),
                    ValueJson = table.Column<string>(type: "text", nullable: true),
                    AuthorProfileType = table.Column<int>(type: "integer", nullable: false),
                    AuthorProfileRealEmployeeId = table.Column<Guid>(type: "uuid", nullable: false),
                    AuthorProfileAppointmentId = table.Column<Guid>(type: "uuid", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CommandDrafts", x => x.Id);
                    // Cascade: deleting a document deletes its drafts in the same statement.
                    table.ForeignKey(
                        name: "FK_CommandDrafts_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // UpdateTime and DeleteTime are nullable columns, so a deleted message can stay as a
            // row with DeleteTime set. AttachmentsCount is stored beside AttachmentsJson, and
            // nothing in the schema keeps the two in step.
            migrationBuilder.CreateTable(
                name: "DiscussionMessages",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Text = table.Column<string>(type: "text", nullable: true),
                    CreateTime = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    UpdateTime = table.Column<DateTime>(type: "timestamp without time zone", nullable: true),
                    DeleteTime = table.Column<DateTime>(type: "timestamp without time zone", nullable: true),
                    SenderProfileRealEmployeeId = table.Column<Guid>(type: "uuid", nullable: false),
                    SenderProfileType = table.Column<int>(type: "integer", nullable: false),
                    SenderProfileAppointmentId = table.Column<Guid>(type: "uuid", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uuid", nullable: false),
                    AttachmentsJson = table.Column<string>(type: "text", nullable: true),
                    AttachmentsCount = table.Column<int>(type: "integer", nullable: false),
                    QuoteId = table.Column<Guid>(type: "uuid", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DiscussionMessages", x => x.Id);
                    // QuoteId points at another row of this same table and is nullable, so a
                    // message quotes at most one other. No onDelete is given, so the key takes no
                    // action, and deleting a message is refused while another message still quotes
                    // it.
                    table.ForeignKey(
                        name: "FK_DiscussionMessages_DiscussionMessages_QuoteId",
                        column: x => x.QuoteId,
                        principalTable: "DiscussionMessages",
                        principalColumn: "Id");
                    // Cascade from Documents. Readouts and receivers in turn cascade from
                    // messages, so a document delete reaches its messages and, through them, their
                    // readouts and receivers.
                    table.ForeignKey(
                        name: "FK_DiscussionMessages_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Edits to a document, each with the editor's three-column profile and a nullable
            // ValueJson.
            migrationBuilder.CreateTable(
                name: "DocumentCorrections",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    ValueJson = table.Column<string>(type: "text", nullable: true),
                    EditorProfileType = table.Column<int>(type: "integer", nullable: false),
                    EditorProfileRealEmployeeId = table.Column<Guid>(type: "uuid", nullable: false),
                    EditorProfileAppointmentId = table.Column<Guid>(type: "uuid", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentCorrections", x => x.Id);
                    // Cascade: corrections go with their document.
                    table.ForeignKey(
                        name: "FK_DocumentCorrections_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Version and Time are required. There is no unique index on DocumentId and Version,
            // so the schema itself lets one document hold two diff snapshots with the same
            // version.
            migrationBuilder.CreateTable(
                name: "DocumentDiffSnapshots",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    ValueJson = table.Column<string>(type: "text", nullable: true),
                    Time = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    Version = table.Column<int>(type: "integer", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentDiffSnapshots", x => x.Id);
                    // Cascade: diff snapshots go with their document.
                    table.ForeignKey(
                        name: "FK_DocumentDiffSnapshots_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Id is the uuid key. VersionId is a separate integer identity column generated by
            // default: PostgreSQL fills it from one sequence for the whole column when an insert
            // leaves it out, and keeps a value the insert supplies. The sequence counts across
            // documents. On a fresh table with no rollbacks, items inserted for documents A, B and
            // A get 1, 2 and 3. VersionId has no unique index.
            migrationBuilder.CreateTable(
                name: "DocumentHistoryItems",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    ProfileRealEmployeeId = table.Column<Guid>(type: "uuid", nullable: false),
                    ProfileType = table.Column<int>(type: "integer", nullable: false),
                    ProfileAppointmentId = table.Column<Guid>(type: "uuid", nullable: false),
                    CommandType = table.Column<string>(type: "character varying(300)", maxLength: 300, nullable: true),
                    CommandJson = table.Column<string>(type: "text", nullable: true),
                    Date = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uuid", nullable: false),
                    VersionId = table.Column<int>(type: "integer", nullable: false)
                        .Annotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentHistoryItems", x => x.Id);
                    // Cascade from Documents. ProfileHistoryItemRecords points at this table with
                    // no delete action, so a history item that a record still references cannot be
                    // deleted, also when the delete comes through this cascade.
                    table.ForeignKey(
                        name: "FK_DocumentHistoryItems_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // One row per DocumentId and EmployeeId is not enforced: there is no unique index on
            // the pair. DiscussionNotificationBehavior is a nullable integer, so a row may leave
            // it unset.
            migrationBuilder.CreateTable(
                name: "DocumentNotificationSettings",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uuid", nullable: false),
                    DiscussionNotificationBehavior = table.Column<int>(type: "integer", nullable: true),
                    EmployeeId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentNotificationSettings", x => x.Id);
                    table.ForeignKey(
                        name: "FK_DocumentNotificationSettings_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Links a source document to a target document with an integer Type and a ChainId.
            // ChainId carries no foreign key.
            migrationBuilder.CreateTable(
                name: "DocumentRelations",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    SourceId = table.Column<Guid>(type: "uuid", nullable: false),
                    TargetId = table.Column<Guid>(type: "uuid", nullable: false),
                    Type = table.Column<int>(type: "integer", nullable: false),
                    ChainId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentRelations", x => x.Id);
                    // Deleting the source document deletes the relation.
                    table.ForeignKey(
                        name: "FK_DocumentRelations_Documents_SourceId",
                        column: x => x.SourceId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting the target does the same, so a relation goes when either of its
                    // documents is deleted. PostgreSQL accepts two cascading keys from one table
                    // to the same principal.
                    table.ForeignKey(
                        name: "FK_DocumentRelations_Documents_TargetId",
                        column: x => x.TargetId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // HolderId is nullable. TagDataService shows a tag without a holder to every holder
            // scope, and a tag with a holder only to scopes that contain it. Text is nullable too,
            // and TagDataService.Search drops null texts before matching.
            migrationBuilder.CreateTable(
                name: "Tags",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Text = table.Column<string>(type: "text", nullable: true),
                    HolderId = table.Column<Guid>(type: "uuid", nullable: true),
                    HolderType = table.Column<int>(type: "integer", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Tags", x => x.Id);
                    // Cascade: a document's tags go with it. TagDataService.GetByDocument filters
                    // on this column, served by IX_Tags_DocumentId.
                    table.ForeignKey(
                        name: "FK_Tags_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Unlike the uuid keys elsewhere, Id is an integer identity generated by default, so
            // PostgreSQL numbers a claim itself when the insert gives no Id.
            migrationBuilder.CreateTable(
                name: "RoleClaims",
                columns: table => new
                {
                    Id = table.Column<int>(type: "integer", nullable: false)
                        .Annotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn),
                    RoleId = table.Column<Guid>(type: "uuid", nullable: false),
                    ClaimType = table.Column<string>(type: "text", nullable: true),
                    ClaimValue = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_RoleClaims", x => x.Id);
                    // Cascade: a role's claims go with the role.
                    table.ForeignKey(
                        name: "FK_RoleClaims_Roles_RoleId",
                        column: x => x.RoleId,
                        principalTable: "Roles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Earlier password hashes per user, with CreateTime. The table has only its key and
            // the UserId index.
            migrationBuilder.CreateTable(
                name: "PasswordHistoryItems",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    PasswordHash = table.Column<string>(type: "text", nullable: true),
                    CreateTime = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    UserId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PasswordHistoryItems", x => x.Id);
                    // Cascade: a user's password history goes with the user.
                    table.ForeignKey(
                        name: "FK_PasswordHistoryItems_Users_UserId",
                        column: x => x.UserId,
                        principalTable: "Users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The key is the token string itself, at most 150 characters, so the same token cannot
            // be stored twice. Used and Invalidated are required flags with no default. JwtId is
            // nullable and also capped at 150 characters.
            migrationBuilder.CreateTable(
                name: "RefreshTokens",
                columns: table => new
                {
                    Token = table.Column<string>(type: "character varying(150)", maxLength: 150, nullable: false),
                    JwtId = table.Column<string>(type: "character varying(150)", maxLength: 150, nullable: true),
                    CreateTime = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    ExpirationTime = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    Used = table.Column<bool>(type: "boolean", nullable: false),
                    Invalidated = table.Column<bool>(type: "boolean", nullable: false),
                    UserId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_RefreshTokens", x => x.Token);
                    // Cascade: a user's refresh tokens go with the user.
                    table.ForeignKey(
                        name: "FK_RefreshTokens_Users_UserId",
                        column: x => x.UserId,
                        principalTable: "Users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Integer identity key, numbered by PostgreSQL when no Id is given, as in RoleClaims.
            migrationBuilder.CreateTable(
                name: "UserClaims",
                columns: table => new
                {
                    Id = table.Column<int>(type: "integer", nullable: false)
                        .Annotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn),
                    UserId = table.Column<Guid>(type: "uuid", nullable: false),
                    ClaimType = table.Column<string>(type: "text", nullable: true),
                    ClaimValue = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UserClaims", x => x.Id);
                    // Cascade: a user's claims go with the user.
                    table.ForeignKey(
                        name: "FK_UserClaims_Users_UserId",
                        column: x => x.UserId,
                        principalTable: "Users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The composite key on LoginProvider and ProviderKey ties each external login to
            // exactly one UserId, while one user may hold several logins.
            migrationBuilder.CreateTable(
                name: "UserLogins",
                columns: table => new
                {
                    LoginProvider = table.Column<string>(type: "text", nullable: false),
                    ProviderKey = table.Column<string>(type: "text", nullable: false),
                    ProviderDisplayName = table.Column<string>(type: "text", nullable: true),
                    UserId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    // Inserting a second row with the same provider and key fails, even for
                    // another user.
                    table.PrimaryKey("PK_UserLogins", x => new { x.LoginProvider, x.ProviderKey });
                    // Cascade: a user's logins go with the user.
                    table.ForeignKey(
                        name: "FK_UserLogins_Users_UserId",
                        column: x => x.UserId,
                        principalTable: "Users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // A pure link table whose composite key gives a role to a user at most once.
            migrationBuilder.CreateTable(
                name: "UsersRoles",
                columns: table => new
                {
                    UserId = table.Column<Guid>(type: "uuid", nullable: false),
                    RoleId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UsersRoles", x => new { x.UserId, x.RoleId });
                    // Deleting a role removes its assignments.
                    table.ForeignKey(
                        name: "FK_UsersRoles_Roles_RoleId",
                        column: x => x.RoleId,
                        principalTable: "Roles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a user removes theirs too, so a link row never outlives either
                    // side.
                    table.ForeignKey(
                        name: "FK_UsersRoles_Users_UserId",
                        column: x => x.UserId,
                        principalTable: "Users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The composite key allows one Value per user, provider and token name, so storing the
            // same triple again must be an update, not an insert.
            migrationBuilder.CreateTable(
                name: "UserTokens",
                columns: table => new
                {
                    UserId = table.Column<Guid>(type: "uuid", nullable: false),
                    LoginProvider = table.Column<string>(type: "text", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: false),
                    Value = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UserTokens", x => new { x.UserId, x.LoginProvider, x.Name });
                    // Cascade: a user's tokens go with the user.
                    table.ForeignKey(
                        name: "FK_UserTokens_Users_UserId",
                        column: x => x.UserId,
                        principalTable: "Users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each row records one reader's profile and ReadDate for a message. There is no unique
            // index on the message and reader, so the schema allows the same reader twice.
            migrationBuilder.CreateTable(
                name: "DiscussionMessageReadouts",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    ReaderProfileRealEmployeeId = table.Column<Guid>(type: "uuid", nullable: false),
                    ReaderProfileType = table.Column<int>(type: "integer", nullable: false),
                    ReaderProfileAppointmentId = table.Column<Guid>(type: "uuid", nullable: false),
                    ReadDate = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    MessageId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DiscussionMessageReadouts", x => x.Id);
                    // Cascade from messages, which cascade from Documents in turn.
                    table.ForeignKey(
                        name: "FK_DiscussionMessageReadouts_DiscussionMessages_MessageId",
                        column: x => x.MessageId,
                        principalTable: "DiscussionMessages",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The key column is spelled Message_Id, with an underscore, unlike the other tables.
            // Mapping code must use that exact name. ReceiverId is nullable beside an integer
            // Type.
            migrationBuilder.CreateTable(
                name: "DiscussionMessageReceivers",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Type = table.Column<int>(type: "integer", nullable: false),
                    ReceiverId = table.Column<Guid>(type: "uuid", nullable: true),
                    Message_Id = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DiscussionMessageReceivers", x => x.Id);
                    // Cascade: a message's receivers go with the message.
                    table.ForeignKey(
                        name: "FK_DiscussionMessageReceivers_DiscussionMessages_Message_Id",
                        column: x => x.Message_Id,
                        principalTable: "DiscussionMessages",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each row names an initiator and a receiver, each as employee id, appointment id and
            // profile type, plus FromOrgUnitId and a JSON list of units. DocumentId and
            // DocumentTypeId carry no foreign key, so these rows outlive their document. IsRead is
            // a nullable boolean, so it may be true, false or unset.
            migrationBuilder.CreateTable(
                name: "ProfileHistoryItemRecords",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uuid", nullable: false),
                    Date = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    Subtitle = table.Column<string>(type: "text", nullable: true),
                    Number = table.Column<string>(type: "text", nullable: true),
                    Type = table.Column<string>(type: "text", nullable: true),
                    DocumentTypeId = table.Column<Guid>(type: "uuid", nullable: true),
                    IsRead = table.Column<bool>(type: "boolean", nullable: true),
                    DocumentHistoryItemId = table.Column<Guid>(type: "uuid", nullable: true),
                    DocumentHistoryItemJson = table.Column<string>(type: "text", nullable: true),
                    InitiatorEmployeeId = table.Column<Guid>(type: "uuid", nullable: false),
                    InitiatorAppointmentId = table.Column<Guid>(type: "uuid", nullable: false),
                    InitiatorProfileType = table.Column<int>(type: "integer", nullable: false),
                    ReceiverEmployeeId = table.Column<Guid>(type: "uuid", nullable: false),
                    ReceiverAppointmentId = table.Column<Guid>(type: "uuid", nullable: false),
                    ReceiverProfileType = table.Column<int>(type: "integer", nullable: false),
                    FromOrgUnitId = table.Column<Guid>(type: "uuid", nullable: false),
                    ToOrgUnitIdsListJson = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProfileHistoryItemRecords", x => x.Id);
                    // The constraint name is cut at PostgreSQL's 63-byte identifier limit, so
                    // dropping or renaming it must use this exact text. DocumentHistoryItemId is
                    // nullable, and with no delete action a referenced history item cannot be
                    // deleted.
                    table.ForeignKey(
                        name: "FK_ProfileHistoryItemRecords_DocumentHistoryItems_DocumentHist~",
                        column: x => x.DocumentHistoryItemId,
                        principalTable: "DocumentHistoryItems",
                        principalColumn: "Id");
                });

            // PostgreSQL indexes primary and unique keys on its own, but not the referencing
            // column of a foreign key. Each such column gets an explicit index here. Without one,
            // every cascade or check from the principal would scan the child table for the deleted
            // id.
            migrationBuilder.CreateIndex(
                name: "IX_CommandDrafts_DocumentId",
                table: "CommandDrafts",
                column: "DocumentId");

            // Unique on Nominative and TextType: a second row with the same nominative text and
            // the same TextType fails, while the same text under a different TextType is accepted.
            // PostgreSQL treats nulls as distinct here, so rows with a null Nominative are not
            // limited.
            migrationBuilder.CreateIndex(
                name: "IX_DeclensionCorrections_Nominative_TextType",
                table: "DeclensionCorrections",
                columns: new[] { "Nominative", "TextType" },
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_DiscussionMessageReadouts_MessageId",
                table: "DiscussionMessageReadouts",
                column: "MessageId");

            migrationBuilder.CreateIndex(
                name: "IX_DiscussionMessageReceivers_Message_Id",
                table: "DiscussionMessageReceivers",
                column: "Message_Id");

            migrationBuilder.CreateIndex(
                name: "IX_DiscussionMessages_DocumentId",
                table: "DiscussionMessages",
                column: "DocumentId");

            migrationBuilder.CreateIndex(
                name: "IX_DiscussionMessages_QuoteId",
                table: "DiscussionMessages",
                column: "QuoteId");

            // The name is also cut at 63 bytes. The index is not unique, so the same profile may
            // log the same event many times. Its column order lets a query use it when it filters
            // on DocumentId alone, or on DocumentId and then the following columns in turn.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentAccessHistory_DocumentId_ProfileAppointmentId_Profi~",
                table: "DocumentAccessHistory",
                columns: new[] { "DocumentId", "ProfileAppointmentId", "ProfileRealEmployeeId", "ProfileType", "Event" });

            // Serves reading one document's access events within a time range or in time order.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentAccessHistory_DocumentId_Time",
                table: "DocumentAccessHistory",
                columns: new[] { "DocumentId", "Time" });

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

            migrationBuilder.CreateIndex(
                name: "IX_DocumentNotificationSettings_DocumentId",
                table: "DocumentNotificationSettings",
                column: "DocumentId");

            // Both ends of a relation are indexed, so a cascade from either document finds its
            // relations without a scan.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentRelations_SourceId",
                table: "DocumentRelations",
                column: "SourceId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentRelations_TargetId",
                table: "DocumentRelations",
                column: "TargetId");

            migrationBuilder.CreateIndex(
                name: "IX_PasswordHistoryItems_UserId",
                table: "PasswordHistoryItems",
                column: "UserId");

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

            // Unique: a second role whose normalized name equals an existing one is refused. Roles
            // with a null NormalizedName are not limited by it.
            migrationBuilder.CreateIndex(
                name: "RoleNameIndex",
                table: "Roles",
                column: "NormalizedName",
                unique: true);

            // The index behind TagDataService.GetByDocument and the tag cascade from Documents.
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

            // Not unique, so at the database level several users may share one normalized email.
            migrationBuilder.CreateIndex(
                name: "EmailIndex",
                table: "Users",
                column: "NormalizedEmail");

            // Unique: no two users may share a normalized user name. Rows where it is null are not
            // limited.
            migrationBuilder.CreateIndex(
                name: "UserNameIndex",
                table: "Users",
                column: "NormalizedUserName",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_UsersRoles_RoleId",
                table: "UsersRoles",
                column: "RoleId");

            // Comes last in Up. The number tables reference nothing above, and their procedures
            // are the ones PostgreSqlDocumentNumberDataService calls.
            CreateNumbering(migrationBuilder);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down mirrors Up by removing the number procedures and tables first. DropNumbering
            // uses IF EXISTS throughout, while each DropTable below is a plain drop that fails if
            // its table is missing.
            DropNumbering(migrationBuilder);

            // Referencing tables go first. A plain drop of a table that another table's foreign
            // key still points at is refused, and dropping a table removes its own indexes and
            // outgoing keys with it.
            migrationBuilder.DropTable(
                name: "CommandDrafts");

            migrationBuilder.DropTable(
                name: "DeclensionCorrections");

            // Readouts and receivers must go before DiscussionMessages, which they point at.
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

            // DocumentSnapshots, DocumentTypeConfigurations, DocumentTypes, PeriodicDocuments,
            // Registries, SearchQueries, Sections and UserSettings have no keys to or from other
            // tables, so their place in this list is free.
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

            // Dropped before DocumentHistoryItems, the table its key points at.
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

            // Tags go before Documents, whose key they hold.
            migrationBuilder.DropTable(
                name: "Tags");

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

            // Dropped only after its readouts and receivers. Its own QuoteId key points at itself
            // and goes with the table.
            migrationBuilder.DropTable(
                name: "DiscussionMessages");

            // Dropped only after ProfileHistoryItemRecords.
            migrationBuilder.DropTable(
                name: "DocumentHistoryItems");

            // Dropped after RoleClaims and UsersRoles, the two tables pointing at it.
            migrationBuilder.DropTable(
                name: "Roles");

            // Dropped after the six tables whose keys point at Users.
            migrationBuilder.DropTable(
                name: "Users");

            // Dropped last, after all eight tables whose keys point at it: CommandDrafts,
            // DiscussionMessages, DocumentCorrections, DocumentDiffSnapshots,
            // DocumentHistoryItems, DocumentNotificationSettings, DocumentRelations and Tags.
            migrationBuilder.DropTable(
                name: "Documents");
        }
    }
}
