/*
 * Builds the SQLite schema that QualityDbContext maps onto, as one EF Core migration whose Up
 * method creates eight tables and then six indexes. The tables form a tree rooted at
 * ProjectEntity: DocumentFormEntity rows point at a project, and document, template, field
 * dependency and field type rows point at a form, while AppInfo and SettingsEntry stand alone.
 * Principal tables are created before the tables whose foreign keys reference them, and the
 * indexes are added only after all tables exist. Each table has an autoincrementing integer ID
 * primary key, and booleans and DateTime values are stored in SQLite's INTEGER and TEXT types.
 */
namespace CoreServices.Migrations
{
    using System;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    [DbContext(typeof(CoreServices.StorageService.Data.QualityDbContext))]
    [Migration("20181213111219_NewDatabasePort")]
    public partial class NewDatabasePort : Migration
    {
        /// <summary>
        /// EF Core runs Up when the database's migration history does not yet list this migration's
        /// ID, and the DbContext attribute binds it to QualityDbContext. The calls run in the order
        /// written, which matters because a foreign key's principal table must already exist when
        /// the dependent table is created. No data is inserted, so every table starts empty.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // AppInfo has no foreign keys in either direction, so its place in the sequence is
            // free. The Sqlite:Autoincrement annotation makes ID an INTEGER PRIMARY KEY
            // AUTOINCREMENT, so SQLite hands out increasing IDs and does not reuse the ID of a
            // deleted row; the same annotation is repeated on every table here.
            migrationBuilder.CreateTable(
                name: "AppInfo",
                columns: table => new
                {
                    ID = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AppVersion = table.Column<string>(type: "TEXT", nullable: true),
                    GlobalID = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    NamesTranslated = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // ID alone is the key, so GlobalID, Name and the other text columns may repeat
                    // across rows; nothing in this migration makes them unique.
                    table.PrimaryKey("PK_AppInfo", x => x.ID);
                });

            // ProjectEntity must exist before DocumentFormEntity is created, because that table's
            // foreign key references ProjectEntity.ID. Its bool columns are stored as INTEGER and
            // declared non-nullable, so every insert must supply a value for each of them, which
            // EF Core writes as 0 or 1.
            migrationBuilder.CreateTable(
                name: "ProjectEntity",
                columns: table => new
                {
                    ID = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Acronym = table.Column<string>(type: "TEXT", nullable: true),
                    ContentDownloaded = table.Column<bool>(type: "INTEGER", nullable: false),
                    DeleteAfterRestart = table.Column<bool>(type: "INTEGER", nullable: false),
                    DistributionGroupBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    FavoriteProject = table.Column<bool>(type: "INTEGER", nullable: false),
                    GlobalID = table.Column<string>(type: "TEXT", nullable: true),
                    Identification = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    NamesTranslated = table.Column<string>(type: "TEXT", nullable: true),
                    ProjectMemberListBlobbed = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProjectEntity", x => x.ID);
                });

            // Neither the key nor the value column is unique or part of the primary key, so two
            // rows with the same key text can coexist and only ID tells them apart.
            migrationBuilder.CreateTable(
                name: "SettingsEntry",
                columns: table => new
                {
                    ID = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    GlobalID = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    NamesTranslated = table.Column<string>(type: "TEXT", nullable: true),
                    key = table.Column<string>(type: "TEXT", nullable: true),
                    value = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SettingsEntry", x => x.ID);
                });

            // DocumentFormEntity is the hub of the schema: it is created after ProjectEntity,
            // which it references, and before the four tables that reference it. ProjectId is
            // non-nullable, so with foreign keys enforced every form row must name an existing
            // project row.
            migrationBuilder.CreateTable(
                name: "DocumentFormEntity",
                columns: table => new
                {
                    ID = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ProjectId = table.Column<int>(type: "INTEGER", nullable: false),
                    AllowedToForward = table.Column<bool>(type: "INTEGER", nullable: false),
                    AllowedToSend = table.Column<bool>(type: "INTEGER", nullable: false),
                    AllowedToSendas = table.Column<bool>(type: "INTEGER", nullable: false),
                    AllowedToSendnew = table.Column<bool>(type: "INTEGER", nullable: false),
                    AttachmentProperty = table.Column<string>(type: "TEXT", nullable: true),
                    CheckHomescreenConfigurationBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    CheckPropertiesBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    CreateHomescreenConfigurationBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    CreateScreenConfigurationClassBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    DocumentFormDefJson = table.Column<string>(type: "TEXT", nullable: true),
                    DownloadFilterIdBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    FavoriteDocumentType = table.Column<bool>(type: "INTEGER", nullable: false),
                    FullyDownloaded = table.Column<bool>(type: "INTEGER", nullable: false),
                    GlobalID = table.Column<string>(type: "TEXT", nullable: true),
                    HasDrawings = table.Column<bool>(type: "INTEGER", nullable: false),
                    HistoryPropertiesBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    Identification = table.Column<string>(type: "TEXT", nullable: true),
                    LocationPropertiesBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    NamesTranslated = table.Column<string>(type: "TEXT", nullable: true),
                    NumberingPropertiesBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    PinPropertiesBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    ReadonlyPropertiesBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    SectionsBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    StandardPropertiesBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    StartscreenButtonVisibilityBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    StatusConfigurationBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    StatusDefaultsBlobbed = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentFormEntity", x => x.ID);
                    // Cascade means deleting a project row also deletes its form rows, and those
                    // deletions cascade on into the template, field dependency and field type rows
                    // that point at each form. Example: removing a project with two forms removes
                    // both forms and every template, dependency and field type row whose
                    // DocumentFormId is one of those two form IDs.
                    table.ForeignKey(
                        name: "FK_DocumentFormEntity_ProjectEntity_ProjectId",
                        column: x => x.ProjectId,
                        principalTable: "ProjectEntity",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // The non-null Discriminator column is what EF Core uses to keep rows of several
            // related entity types in one table and tell them apart. The nullable value-type
            // columns at the end, such as IsNew, Status and LastUpdateDate, can then be NULL for
            // rows whose type does not use them. DocumentFormId is a plain non-nullable integer
            // here, and no constraint in this migration ties it to DocumentFormEntity, unlike
            // DocumentFormEntityID and DocumentFormEntityID1.
            migrationBuilder.CreateTable(
                name: "DocumentEntity",
                columns: table => new
                {
                    ID = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DocumentFormEntityID = table.Column<int>(type: "INTEGER", nullable: true),
                    AttachementLocalFilenameListJson = table.Column<string>(type: "TEXT", nullable: true),
                    AttachementMimeTypesBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    CreateDate = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Discriminator = table.Column<string>(type: "TEXT", nullable: false),
                    DocumentFormId = table.Column<int>(type: "INTEGER", nullable: false),
                    GlobalID = table.Column<string>(type: "TEXT", nullable: true),
                    InitialLocationBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    LastDraftFieldInvalidJson = table.Column<string>(type: "TEXT", nullable: true),
                    LastDraftInvalid = table.Column<bool>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    NamesTranslated = table.Column<string>(type: "TEXT", nullable: true),
                    OutgoingJson = table.Column<string>(type: "TEXT", nullable: true),
                    PinListBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    SentDate = table.Column<string>(type: "TEXT", nullable: true),
                    ServerCheckAttachments = table.Column<string>(type: "TEXT", nullable: true),
                    Valid = table.Column<bool>(type: "INTEGER", nullable: false),
                    CheckAttachementLocalFilenameListJson = table.Column<string>(type: "TEXT", nullable: true),
                    CheckAttachementMimeTypesBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    DocumentFormEntityID1 = table.Column<int>(type: "INTEGER", nullable: true),
                    IsNew = table.Column<bool>(type: "INTEGER", nullable: true),
                    LastUpdateDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    Status = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentEntity", x => x.ID);
                    // Neither foreign key from DocumentEntity passes onDelete, so the builder's
                    // default of NoAction applies. With foreign keys enforced, a form row cannot
                    // be deleted, directly or through the cascade from its project, while a
                    // document row still references it in either column; those references must be
                    // set to NULL or the documents removed first.
                    table.ForeignKey(
                        name: "FK_DocumentEntity_DocumentFormEntity_DocumentFormEntityID",
                        column: x => x.DocumentFormEntityID,
                        principalTable: "DocumentFormEntity",
                        principalColumn: "ID");
                    // This second key uses the separate nullable column DocumentFormEntityID1
                    // against the same principal column, so a document row can hold two
                    // independent form references. Either may be NULL, which SQLite treats as
                    // satisfying the constraint.
                    table.ForeignKey(
                        name: "FK_DocumentEntity_DocumentFormEntity_DocumentFormEntityID1",
                        column: x => x.DocumentFormEntityID1,
                        principalTable: "DocumentFormEntity",
                        principalColumn: "ID");
                });

            // DocumentTemplateEntity, like the two tables after it, depends only on
            // DocumentFormEntity, so these three could be created in any order among themselves as
            // long as it is after that table.
            migrationBuilder.CreateTable(
                name: "DocumentTemplateEntity",
                columns: table => new
                {
                    ID = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DocumentFormId = table.Column<int>(type: "INTEGER", nullable: false),
                    FieldValuesBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    FieldsSelectedToTemplateBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    GlobalID = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    NamesTranslated = table.Column<string>(type: "TEXT", nullable: true),
                    ValuesEmptyBlobbed = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentTemplateEntity", x => x.ID);
                    // Deleting a form deletes its templates; this is one link of the chain that
                    // starts with a project delete.
                    table.ForeignKey(
                        name: "FK_DocumentTemplateEntity_DocumentFormEntity_DocumentFormId",
                        column: x => x.DocumentFormId,
                        principalTable: "DocumentFormEntity",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // RootField, RootValue, TargetField and TargetValues are free text with no constraint
            // linking them to FieldTypeEntity rows, so keeping them consistent with the form's
            // fields rests with the code that writes them.
            migrationBuilder.CreateTable(
                name: "FieldDependencyEntity",
                columns: table => new
                {
                    ID = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DocumentFormId = table.Column<int>(type: "INTEGER", nullable: false),
                    GlobalID = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    NamesTranslated = table.Column<string>(type: "TEXT", nullable: true),
                    RootField = table.Column<string>(type: "TEXT", nullable: true),
                    RootValue = table.Column<string>(type: "TEXT", nullable: true),
                    TargetField = table.Column<string>(type: "TEXT", nullable: true),
                    TargetValues = table.Column<string>(type: "TEXT", nullable: true),
                    TargetValues2Blobbed = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FieldDependencyEntity", x => x.ID);
                    // Deleting a form deletes its field dependencies along with it.
                    table.ForeignKey(
                        name: "FK_FieldDependencyEntity_DocumentFormEntity_DocumentFormId",
                        column: x => x.DocumentFormId,
                        principalTable: "DocumentFormEntity",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // DisplayOrder, Index, SequenceNumber and OptionDigits are non-nullable integers with
            // no uniqueness, so the schema accepts duplicate ordering values within one form.
            // AddKeyToName, MaxTextLength and VisibleOnlyPreview are nullable, so readers must
            // handle NULL for them, while the other bool columns always hold a value.
            migrationBuilder.CreateTable(
                name: "FieldTypeEntity",
                columns: table => new
                {
                    ID = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DocumentFormId = table.Column<int>(type: "INTEGER", nullable: false),
                    AddKeyToName = table.Column<bool>(type: "INTEGER", nullable: true),
                    ComposeDefault = table.Column<string>(type: "TEXT", nullable: true),
                    ComposeMultiple = table.Column<bool>(type: "INTEGER", nullable: false),
                    CoreJson = table.Column<string>(type: "TEXT", nullable: true),
                    DependencyKey = table.Column<string>(type: "TEXT", nullable: true),
                    DisplayAllowedForBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    DisplayOrder = table.Column<int>(type: "INTEGER", nullable: false),
                    FieldCodesListBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    GlobalID = table.Column<string>(type: "TEXT", nullable: true),
                    Identification = table.Column<string>(type: "TEXT", nullable: true),
                    Index = table.Column<int>(type: "INTEGER", nullable: false),
                    IsReadOnly = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsRequired = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsVisible = table.Column<bool>(type: "INTEGER", nullable: false),
                    MaxTextLength = table.Column<int>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    NamesTranslated = table.Column<string>(type: "TEXT", nullable: true),
                    OptionCompspec = table.Column<string>(type: "TEXT", nullable: true),
                    OptionDigits = table.Column<int>(type: "INTEGER", nullable: false),
                    ParentSectionIdentifier = table.Column<string>(type: "TEXT", nullable: true),
                    SendingAllowedForBlobbed = table.Column<string>(type: "TEXT", nullable: true),
                    SequenceNumber = table.Column<int>(type: "INTEGER", nullable: false),
                    Type = table.Column<string>(type: "TEXT", nullable: true),
                    ValueType = table.Column<string>(type: "TEXT", nullable: true),
                    VisibleOnlyPreview = table.Column<bool>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FieldTypeEntity", x => x.ID);
                    // Deleting a form deletes its field types too, completing the cascade from
                    // ProjectEntity down through DocumentFormEntity.
                    table.ForeignKey(
                        name: "FK_FieldTypeEntity_DocumentFormEntity_DocumentFormId",
                        column: x => x.DocumentFormId,
                        principalTable: "DocumentFormEntity",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // Indexes come last because each needs its table to exist. SQLite does not index the
            // child side of a foreign key on its own, so without these, loading a form's documents
            // or checking references when a form is deleted would scan the whole child table.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentEntity_DocumentFormEntityID",
                table: "DocumentEntity",
                column: "DocumentFormEntityID");

            // The second form reference gets its own index, since an index on DocumentFormEntityID
            // does not help lookups by DocumentFormEntityID1.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentEntity_DocumentFormEntityID1",
                table: "DocumentEntity",
                column: "DocumentFormEntityID1");

            // Serves the cascade from ProjectEntity: deleting a project finds its forms through
            // this index instead of scanning DocumentFormEntity.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentFormEntity_ProjectId",
                table: "DocumentFormEntity",
                column: "ProjectId");

            // Lets a form's templates be found and cascade-deleted without a full table scan.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentTemplateEntity_DocumentFormId",
                table: "DocumentTemplateEntity",
                column: "DocumentFormId");

            // Same purpose for field dependencies, keyed on the form they belong to.
            migrationBuilder.CreateIndex(
                name: "IX_FieldDependencyEntity_DocumentFormId",
                table: "FieldDependencyEntity",
                column: "DocumentFormId");

            // None of the six indexes is unique, so a form may have any number of templates,
            // dependencies and field types, and ID remains the only column this migration holds
            // unique in each table.
            migrationBuilder.CreateIndex(
                name: "IX_FieldTypeEntity_DocumentFormId",
                table: "FieldTypeEntity",
                column: "DocumentFormId");
        }
    }
}
