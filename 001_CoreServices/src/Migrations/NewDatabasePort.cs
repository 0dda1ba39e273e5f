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
        /// Tables are created parent-first: projects, then document forms, then the tables that
        /// point at forms. Indexes are created last, once every table they refer to exists. Moving
        /// a CreateTable above the table it references breaks that ordering.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every key column carries the SQLite Autoincrement annotation. SQLite then never
            // hands out the ID of a deleted row to a new row, so old IDs held elsewhere cannot
            // silently match a different record.
            migrationBuilder.CreateTable(
                "AppInfo",
                table => new
                         {
                             ID = table.Column<int>(nullable: false)
                                 .Annotation("Sqlite:Autoincrement", true),
                             DeviceAppId = table.Column<string>(nullable: true),
                             InstanceId = table.Column<string>(nullable: true),
                             LastAppID = table.Column<string>(nullable: true),
                             ProjectDevelopmentFolder = table.Column<string>(nullable: true)
                         },
                constraints: table => { table.PrimaryKey("PK_AppInfo", x => x.ID); });
            // ProjectEntity has no foreign keys and must exist before DocumentFormEntity, whose
            // ProjectId references its ID.
            migrationBuilder.CreateTable(
                "ProjectEntity",
                table => new
                         {
                             ID = table.Column<int>(nullable: false)
                                 .Annotation("Sqlite:Autoincrement", true),
                             CatalogKey = table.Column<string>(nullable: true),
                             CatalogVersion = table.Column<string>(nullable: true),
                             ConfigFileName = table.Column<string>(nullable: true),
                             ConfigKey = table.Column<bool>(nullable: false),
                             ConfigVersion = table.Column<bool>(nullable: false),
                             Description = table.Column<string>(nullable: true),
                             DocumentFormDownloadHash = table.Column<string>(nullable: true),
                             DocumentFormDownloaded = table.Column<bool>(nullable: false),
                             Name = table.Column<string>(nullable: true),
                             ProjectTextsKey = table.Column<string>(nullable: true)
                         },
                constraints: table => { table.PrimaryKey("PK_ProjectEntity", x => x.ID); });
            // The lowercase "key" and "value" column names are stored exactly as written. The
            // model mapping has to use the same spelling, or reads and writes will target columns
            // that do not exist.
            migrationBuilder.CreateTable(
                "SettingsEntry",
                table => new
                         {
                             ID = table.Column<int>(nullable: false)
                                 .Annotation("Sqlite:Autoincrement", true),
                             Category = table.Column<string>(nullable: true),
                             Description = table.Column<string>(nullable: true),
                             Scope = table.Column<string>(nullable: true),
                             key = table.Column<string>(nullable: true),
                             value = table.Column<string>(nullable: true)
                         },
                constraints: table => { table.PrimaryKey("PK_SettingsEntry", x => x.ID); });
            // ProjectId is non-nullable, so every document form must belong to an existing
            // project. Inserting a form with no project, or with an ID that has no matching row,
            // violates the foreign key.
            migrationBuilder.CreateTable(
                "DocumentFormEntity",
                table => new
                         {
                             ID = table.Column<int>(nullable: false)
                                 .Annotation("Sqlite:Autoincrement", true),
                             CreationDateTime = table.Column<string>(nullable: true),
                             DocTypeId = table.Column<string>(nullable: true),
                             DocTypeLabel = table.Column<string>(nullable: true),
                             DocTypeTableName = table.Column<string>(nullable: true),
                             ProjectId = table.Column<int>(nullable: false),
                             ExecutedStepTimeStamp = table.Column<string>(nullable: true),
                             IsFileLoadedOnce = table.Column<bool>(nullable: false),
                             IsTSD = table.Column<bool>(nullable: false),
                             IsUploadNeeded = table.Column<bool>(nullable: false),
                             ModificationState = table.Column<bool>(nullable: false),
                             Result = table.Column<bool>(nullable: false),
                             SendMessage = table.Column<bool>(nullable: false),
                             ResourceHash = table.Column<string>(nullable: true),
                             StepClass = table.Column<string>(nullable: true),
                             StepCodes = table.Column<string>(nullable: true),
                             StepIds = table.Column<string>(nullable: true),
                             StepNames = table.Column<string>(nullable: true),
                             TransitionSetHash = table.Column<string>(nullable: true),
                             TransitionSetId = table.Column<string>(nullable: true),
                             TsdGuid = table.Column<string>(nullable: true),
                             TsdWorkflowId = table.Column<string>(nullable: true),
                             Workflow = table.Column<string>(nullable: true),
                             WorkflowId = table.Column<string>(nullable: true),
                             WorkflowName = table.Column<string>(nullable: true),
                             WorkflowStepResultId = table.Column<string>(nullable: true),
                             ErrorFlag = table.Column<bool>(nullable: false),
                             revision = table.Column<string>(nullable: true),
                             status = table.Column<string>(nullable: true)
                         },
                constraints: table =>
                             {
                                 table.PrimaryKey("PK_DocumentFormEntity", x => x.ID);
                                 // Deleting a project also deletes its document forms. That
                                 // cascade continues into templates, field dependencies and field
                                 // types, but it fails for any form that documents still point to,
                                 // because those links use Restrict.
                                 table.ForeignKey(
                                     "FK_DocumentFormEntity_ProjectEntity_ProjectId",
                                     x => x.ProjectId,
                                     "ProjectEntity",
                                     "ID",
                                     onDelete: ReferentialAction.Cascade);
                             });
            // DocumentEntity is created after DocumentFormEntity because both of its form columns
            // reference that table. TableName is the only non-nullable text column here, so
            // inserts without it fail. The form links are nullable, so a document can exist on its
            // own.
            migrationBuilder.CreateTable(
                "DocumentEntity",
                table => new
                         {
                             ID = table.Column<int>(nullable: false)
                                 .Annotation("Sqlite:Autoincrement", true),
                             DisplayText = table.Column<string>(nullable: true),
                             DocTypeId = table.Column<string>(nullable: true),
                             DocTypeLabel = table.Column<string>(nullable: true),
                             DocTypeTableName = table.Column<string>(nullable: true),
                             StepClass = table.Column<string>(nullable: true),
                             StepCodes = table.Column<string>(nullable: true),
                             StepIds = table.Column<string>(nullable: true),
                             StepNames = table.Column<string>(nullable: true),
                             ModificationDateTime = table.Column<DateTime>(nullable: false),
                             IsPrinted = table.Column<bool>(nullable: false),
                             IsUploadNeeded = table.Column<bool>(nullable: false),
                             ResourceFilePath = table.Column<string>(nullable: true),
                             ResourceID = table.Column<int>(nullable: false),
                             DocumentFormEntityID = table.Column<int>(nullable: true),
                             ResourceHash = table.Column<string>(nullable: true),
                             ResourceState = table.Column<string>(nullable: true),
                             TableName = table.Column<string>(nullable: false),
                             Comment = table.Column<string>(nullable: true),
                             IsSigned = table.Column<bool>(nullable: true),
                             PrintedOn = table.Column<DateTime>(nullable: true),
                             DocumentFormEntityID1 = table.Column<int>(nullable: true),
                             SignedBy = table.Column<string>(nullable: true),
                             PageCount = table.Column<int>(nullable: true)
                         },
                constraints: table =>
                             {
                                 // The primary key is the autoincrementing ID; nothing else in
                                 // this table is unique.
                                 table.PrimaryKey("PK_DocumentEntity", x => x.ID);
                                 // Restrict means a form cannot be deleted while any document
                                 // still names it here. Those documents must be deleted or have
                                 // this column set to null first, or the delete is rejected. This
                                 // applies to project deletes that cascade down to the form as
                                 // well.
                                 table.ForeignKey(
                                     "FK_DocumentEntity_DocumentFormEntity_DocumentFormEntityID",
                                     x => x.DocumentFormEntityID,
                                     "DocumentFormEntity",
                                     "ID",
                                     onDelete: ReferentialAction.Restrict);
                                 // This is a second, independent link from a document to a form,
                                 // with the same Restrict rule. A document can point at two
                                 // different forms, the same form twice, or none. Each column has
                                 // to be cleared separately before the form can go.
                                 table.ForeignKey(
                                     "FK_DocumentEntity_DocumentFormEntity_DocumentFormEntityID1",
                                     x => x.DocumentFormEntityID1,
                                     "DocumentFormEntity",
                                     "ID",
                                     onDelete: ReferentialAction.Restrict);
                             });
            // A template belongs to exactly one form. DocumentFormId is non-nullable and cascades,
            // so templates disappear together with their form.
            migrationBuilder.CreateTable(
                "DocumentTemplateEntity",
                table => new
                         {
                             ID = table.Column<int>(nullable: false)
                                 .Annotation("Sqlite:Autoincrement", true),
                             Name = table.Column<string>(nullable: true),
                             TemplateKey = table.Column<string>(nullable: true),
                             Version = table.Column<string>(nullable: true),
                             DocumentFormId = table.Column<int>(nullable: false),
                             Path = table.Column<string>(nullable: true),
                             ResourceHash = table.Column<string>(nullable: true),
                             State = table.Column<string>(nullable: true)
                         },
                constraints: table =>
                             {
                                 // A form can own any number of templates, since no uniqueness is
                                 // placed on DocumentFormId.
                                 table.PrimaryKey("PK_DocumentTemplateEntity", x => x.ID);
                                 // Cascade here means template rows are removed by the database
                                 // when their form is deleted. Code that also deletes them by hand
                                 // will find them already gone.
                                 table.ForeignKey(
                                     "FK_DocumentTemplateEntity_DocumentFormEntity_DocumentFormId",
                                     x => x.DocumentFormId,
                                     "DocumentFormEntity",
                                     "ID",
                                     onDelete: ReferentialAction.Cascade);
                             });
            // Field dependencies follow the same ownership rule as templates: one required form
            // per row, removed together with that form.
            migrationBuilder.CreateTable(
                "FieldDependencyEntity",
                table => new
                         {
                             ID = table.Column<int>(nullable: false)
                                 .Annotation("Sqlite:Autoincrement", true),
                             Action = table.Column<string>(nullable: true),
                             DependencyFieldNames = table.Column<string>(nullable: true),
                             DependencyFieldResults = table.Column<string>(nullable: true),
                             Event = table.Column<string>(nullable: true),
                             Field = table.Column<string>(nullable: true),
                             Operation = table.Column<string>(nullable: true),
                             Operator = table.Column<string>(nullable: true),
                             Result = table.Column<string>(nullable: true),
                             DocumentFormId = table.Column<int>(nullable: false)
                         },
                constraints: table =>
                             {
                                 table.PrimaryKey("PK_FieldDependencyEntity", x => x.ID);
                                 // Cascading from the form keeps dependency rows from outliving
                                 // the form they describe.
                                 table.ForeignKey(
                                     "FK_FieldDependencyEntity_DocumentFormEntity_DocumentFormId",
                                     x => x.DocumentFormId,
                                     "DocumentFormEntity",
                                     "ID",
                                     onDelete: ReferentialAction.Cascade);
                             });
            // Field types are owned by a form in the same way. The non-nullable bool and int
            // columns (for example ReadOnly, Position and the three class IDs) must always be
            // supplied. Mandatory, Visible and SortOrder may be left null.
            migrationBuilder.CreateTable(
                "FieldTypeEntity",
                table => new
                         {
                             ID = table.Column<int>(nullable: false)
                                 .Annotation("Sqlite:Autoincrement", true),
                             Apriori = table.Column<string>(nullable: true),
                             Conditions = table.Column<string>(nullable: true),
                             Contract = table.Column<string>(nullable: true),
                             DefaultApView = table.Column<string>(nullable: true),
                             DefaultApViewApriori = table.Column<string>(nullable: true),
                             DefaultOrigin = table.Column<string>(nullable: true),
                             Edoc = table.Column<string>(nullable: true),
                             DefaultApriori = table.Column<bool>(nullable: false),
                             EstArea = table.Column<string>(nullable: true),
                             EstText = table.Column<string>(nullable: true),
                             Mandatory = table.Column<bool>(nullable: true),
                             DefaultValue = table.Column<bool>(nullable: false),
                             DefaultVisible = table.Column<bool>(nullable: false),
                             ControlClassID = table.Column<int>(nullable: false),
                             SortOrder = table.Column<int>(nullable: true),
                             ReadOnly = table.Column<bool>(nullable: false),
                             FieldClassID = table.Column<int>(nullable: false),
                             FieldType = table.Column<string>(nullable: true),
                             Identifier = table.Column<string>(nullable: true),
                             HandlingClassID = table.Column<int>(nullable: false),
                             Label = table.Column<string>(nullable: true),
                             Visible = table.Column<bool>(nullable: true),
                             DocumentFormId = table.Column<int>(nullable: false),
                             Unit = table.Column<string>(nullable: true),
                             Position = table.Column<int>(nullable: false),
                             Format = table.Column<string>(nullable: true)
                         },
                constraints: table =>
                             {
                                 table.PrimaryKey("PK_FieldTypeEntity", x => x.ID);
                                 // Deleting a form removes all of its field type rows through this
                                 // cascade.
                                 table.ForeignKey(
                                     "FK_FieldTypeEntity_DocumentFormEntity_DocumentFormId",
                                     x => x.DocumentFormId,
                                     "DocumentFormEntity",
                                     "ID",
                                     onDelete: ReferentialAction.Cascade);
                             });
            // Each foreign key column gets its own index. This makes it quick to load a parent's
            // children and lets the database check Restrict and Cascade rules without scanning
            // whole tables. Both document-to-form columns are indexed separately because each is a
            // separate link.
            migrationBuilder.CreateIndex(
                "IX_DocumentEntity_DocumentFormEntityID",
                "DocumentEntity",
                "DocumentFormEntityID");
            migrationBuilder.CreateIndex(
                "IX_DocumentEntity_DocumentFormEntityID1",
                "DocumentEntity",
                "DocumentFormEntityID1");
            // This index serves both listing a project's forms and the cascade that removes them
            // when a project is deleted.
            migrationBuilder.CreateIndex(
                "IX_DocumentFormEntity_ProjectId",
                "DocumentFormEntity",
                "ProjectId");
            migrationBuilder.CreateIndex(
                "IX_DocumentTemplateEntity_DocumentFormId",
                "DocumentTemplateEntity",
                "DocumentFormId");
            migrationBuilder.CreateIndex(
                "IX_FieldDependencyEntity_DocumentFormId",
                "FieldDependencyEntity",
                "DocumentFormId");
            migrationBuilder.CreateIndex(
                "IX_FieldTypeEntity_DocumentFormId",
                "FieldTypeEntity",
                "DocumentFormId");
        }
    }
}
