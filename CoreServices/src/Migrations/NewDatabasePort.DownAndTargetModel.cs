/*
 * Rolls back the schema by dropping all eight tables of the storage model, and describes the full
 * entity model this migration leaves behind. Down removes dependent tables before the tables they
 * reference, so foreign-key constraints do not block a drop. BuildTargetModel only describes the
 * model: it issues no SQL and gives tooling a model to compare against when the next migration is
 * generated. Its DocumentEntity lacks the IsAffectedByRefresh and RefreshedPropertiesBlobbed
 * columns that DocumentsRefresh's Up adds. Every other entity, relationship and cascade matches
 * that migration's target model.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using CoreServices.StorageService.Data;
using Microsoft.EntityFrameworkCore;

namespace CoreServices.Migrations
{
    public partial class NewDatabasePort : Migration
    {
        /// <summary>
        /// Dropping a table deletes all its rows, so running this discards every stored project,
        /// form, document, template, field definition, setting and app info record.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // AppInfo has no foreign keys in either direction, so its position in the drop order
            // does not matter.
            migrationBuilder.DropTable(
               name: "AppInfo");

            // Holds both base and downloaded documents and references DocumentFormEntity through
            // two keys, so it must be dropped before that table.
            migrationBuilder.DropTable(
                name: "DocumentEntity");

            // Holds a required DocumentFormId key to DocumentFormEntity, so it also has to go
            // before that table.
            migrationBuilder.DropTable(
                name: "DocumentTemplateEntity");

            // Another required DocumentFormId reference to DocumentFormEntity.
            migrationBuilder.DropTable(
                name: "FieldDependencyEntity");

            // The last of the four tables referencing DocumentFormEntity. After this drop nothing
            // points at it any more.
            migrationBuilder.DropTable(
                name: "FieldTypeEntity");

            // SettingsEntry stands alone like AppInfo, with no relationships.
            migrationBuilder.DropTable(
                name: "SettingsEntry");

            // Dropped only once all four tables pointing at it are gone. Moving it earlier would
            // make the drop fail wherever foreign keys are enforced.
            migrationBuilder.DropTable(
                name: "DocumentFormEntity");

            // Comes last because DocumentFormEntity's ProjectId referenced it until the previous
            // step.
            migrationBuilder.DropTable(
                name: "ProjectEntity");
        }

        /// <summary>
        /// Lists each entity's columns, keys, indexes and inheritance first, then all relationships
        /// at the end, as they exist once this migration has been applied.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Records the tooling version that built this snapshot and does not change the schema.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.0-preview3-35497");

            modelBuilder.Entity("CoreServices.StorageService.Model.SettingsEntry", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("GlobalID");

                    b.Property<string>("Name");

                    b.Property<string>("NamesTranslated");

                    // The lower-case key and value are the exact property and column names, since
                    // names are taken verbatim.
                    b.Property<string>("key");

                    b.Property<string>("value");

                    b.HasKey("ID");

                    b.ToTable("SettingsEntry");
                });

            modelBuilder.Entity("CoreServices.StorageService.Models.AppInfo", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("AppVersion");

                    b.Property<string>("GlobalID");

                    b.Property<string>("Name");

                    b.Property<string>("NamesTranslated");

                    b.HasKey("ID");

                    b.ToTable("AppInfo");
                });

            // Base of a table-per-hierarchy pair. DownloadedDocumentEntity rows live in this same
            // table with extra columns and are distinguished by Discriminator.
            modelBuilder.Entity("CoreServices.StorageService.Models.DocumentEntity", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("AttachementLocalFilenameListJson");

                    b.Property<string>("AttachementMimeTypesBlobbed");

                    b.Property<DateTime>("CreateDate");

                    b.Property<string>("Discriminator")
                        .IsRequired();

                    // Nullable and indexed, this is the key of the optional DocumentEntity-to-form
                    // relationship declared near the end.
                    b.Property<int?>("DocumentFormEntityID");

                    // Non-nullable int with no index and no relationship in this model. This
                    // differs from DocumentFormId on templates, dependencies and field types,
                    // where it is the required foreign key.
                    b.Property<int>("DocumentFormId");

                    b.Property<string>("GlobalID");

                    b.Property<string>("InitialLocationBlobbed");

                    b.Property<string>("LastDraftFieldInvalidJson");

                    b.Property<bool>("LastDraftInvalid");

                    b.Property<string>("Name");

                    b.Property<string>("NamesTranslated");

                    b.Property<string>("OutgoingJson");

                    b.Property<string>("PinListBlobbed");

                    // Stored as text, unlike the DateTime CreateDate column.
                    b.Property<string>("SentDate");

                    b.Property<string>("ServerCheckAttachments");

                    b.Property<bool>("Valid");

                    b.HasKey("ID");

                    b.HasIndex("DocumentFormEntityID");

                    b.ToTable("DocumentEntity");

                    // Base rows carry the value DocumentEntity; derived rows get
                    // DownloadedDocumentEntity from their own block.
                    b.HasDiscriminator<string>("Discriminator").HasValue("DocumentEntity");
                });

            // Principal of five relationships: documents through two separate keys, plus
            // templates, dependencies and field types. It is itself a dependent of ProjectEntity.
            modelBuilder.Entity("CoreServices.StorageService.Models.DocumentFormEntity", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd();

                    b.Property<bool>("AllowedToForward");

                    b.Property<bool>("AllowedToSend");

                    b.Property<bool>("AllowedToSendas");

                    b.Property<bool>("AllowedToSendnew");

                    b.Property<string>("AttachmentProperty");

                    b.Property<string>("CheckHomescreenConfigurationBlobbed");

                    b.Property<string>("CheckPropertiesBlobbed");

                    b.Property<string>("CreateHomescreenConfigurationBlobbed");

                    b.Property<string>("CreateScreenConfigurationClassBlobbed");

                    b.Property<string>("DocumentFormDefJson");

                    b.Property<string>("DownloadFilterIdBlobbed");

                    b.Property<bool>("FavoriteDocumentType");

                    b.Property<bool>("FullyDownloaded");

                    b.Property<string>("GlobalID");

                    b.Property<bool>("HasDrawings");

                    b.Property<string>("HistoryPropertiesBlobbed");

                    b.Property<string>("Identification");

                    b.Property<string>("LocationPropertiesBlobbed");

                    b.Property<string>("Name");

                    b.Property<string>("NamesTranslated");

                    b.Property<string>("NumberingPropertiesBlobbed");

                    b.Property<string>("PinPropertiesBlobbed");

                    // Required foreign key to ProjectEntity, indexed below, and the start of the
                    // cascade chain from projects.
                    b.Property<int>("ProjectId");

                    b.Property<string>("ReadonlyPropertiesBlobbed");

                    b.Property<string>("SectionsBlobbed");

                    b.Property<string>("StandardPropertiesBlobbed");

                    b.Property<string>("StartscreenButtonVisibilityBlobbed");

                    b.Property<string>("StatusConfigurationBlobbed");

                    b.Property<string>("StatusDefaultsBlobbed");

                    b.HasKey("ID");

                    b.HasIndex("ProjectId");

                    b.ToTable("DocumentFormEntity");
                });

            modelBuilder.Entity("CoreServices.StorageService.Models.DocumentTemplateEntity", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd();

                    b.Property<int>("DocumentFormId");

                    b.Property<string>("FieldValuesBlobbed");

                    b.Property<string>("FieldsSelectedToTemplateBlobbed");

                    b.Property<string>("GlobalID");

                    b.Property<string>("Name");

                    b.Property<string>("NamesTranslated");

                    b.Property<string>("ValuesEmptyBlobbed");

                    b.HasKey("ID");

                    b.HasIndex("DocumentFormId");

                    b.ToTable("DocumentTemplateEntity");
                });

            modelBuilder.Entity("CoreServices.StorageService.Models.FieldDependencyEntity", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd();

                    b.Property<int>("DocumentFormId");

                    b.Property<string>("GlobalID");

                    b.Property<string>("Name");

                    b.Property<string>("NamesTranslated");

                    b.Property<string>("RootField");

                    b.Property<string>("RootValue");

                    b.Property<string>("TargetField");

                    b.Property<string>("TargetValues");

                    b.Property<string>("TargetValues2Blobbed");

                    b.HasKey("ID");

                    b.HasIndex("DocumentFormId");

                    b.ToTable("FieldDependencyEntity");
                });

            modelBuilder.Entity("CoreServices.StorageService.Models.FieldTypeEntity", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd();

                    // Nullable bool, so it can hold true, false or null. The plain bool flags in
                    // this entity cannot hold null.
                    b.Property<bool?>("AddKeyToName");

                    b.Property<string>("ComposeDefault");

                    b.Property<bool>("ComposeMultiple");

                    b.Property<string>("CoreJson");

                    b.Property<string>("DependencyKey");

                    b.Property<string>("DisplayAllowedForBlobbed");

                    b.Property<int>("DisplayOrder");

                    b.Property<int>("DocumentFormId");

                    b.Property<string>("FieldCodesListBlobbed");

                    b.Property<string>("GlobalID");

                    b.Property<string>("Identification");

                    b.Property<int>("Index");

                    b.Property<bool>("IsReadOnly");

                    b.Property<bool>("IsRequired");

                    b.Property<bool>("IsVisible");

                    // Nullable, so a field may have no stored length. OptionDigits, DisplayOrder,
                    // Index and SequenceNumber are non-nullable and always hold a number.
                    b.Property<int?>("MaxTextLength");

                    b.Property<string>("Name");

                    b.Property<string>("NamesTranslated");

                    b.Property<string>("OptionCompspec");

                    b.Property<int>("OptionDigits");

                    b.Property<string>("ParentSectionIdentifier");

                    b.Property<string>("SendingAllowedForBlobbed");

                    b.Property<int>("SequenceNumber");

                    b.Property<string>("Type");

                    b.Property<string>("ValueType");

                    b.Property<bool?>("VisibleOnlyPreview");

                    b.HasKey("ID");

                    b.HasIndex("DocumentFormId");

                    b.ToTable("FieldTypeEntity");
                });

            // Top of the cascade chain and has no foreign key of its own. Deleting a project
            // reaches down through its forms to their templates, dependencies and field types.
            modelBuilder.Entity("CoreServices.StorageService.Models.ProjectEntity", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("Acronym");

                    b.Property<bool>("ContentDownloaded");

                    b.Property<bool>("DeleteAfterRestart");

                    b.Property<string>("DistributionGroupBlobbed");

                    b.Property<bool>("FavoriteProject");

                    b.Property<string>("GlobalID");

                    b.Property<string>("Identification");

                    b.Property<string>("Name");

                    b.Property<string>("NamesTranslated");

                    b.Property<string>("ProjectMemberListBlobbed");

                    b.HasKey("ID");

                    b.ToTable("ProjectEntity");
                });

            // Extra properties mapped into the DocumentEntity table. EF makes these derived-only
            // columns nullable in the database because base-type rows carry no value for them.
            modelBuilder.Entity("CoreServices.StorageService.Models.DownloadedDocumentEntity", b =>
                {
                    b.HasBaseType("CoreServices.StorageService.Models.DocumentEntity");

                    b.Property<string>("CheckAttachementLocalFilenameListJson");

                    b.Property<string>("CheckAttachementMimeTypesBlobbed");

                    // A second foreign key to DocumentFormEntity, separate from
                    // DocumentFormEntityID, that backs the DownloadedDocumentEntityList
                    // relationship.
                    b.Property<int?>("DocumentFormEntityID1");

                    b.Property<bool>("IsNew");

                    b.Property<DateTime>("LastUpdateDate");

                    b.Property<int>("Status");

                    b.HasIndex("DocumentFormEntityID1");

                    b.HasDiscriminator().HasValue("DownloadedDocumentEntity");
                });

            // Optional because DocumentFormEntityID is nullable. No OnDelete is declared, unlike
            // the four cascading links that follow.
            modelBuilder.Entity("CoreServices.StorageService.Models.DocumentEntity", b =>
                {
                    b.HasOne("CoreServices.StorageService.Models.DocumentFormEntity", "DocumentFormEntity")
                        .WithMany("DocumentEntityList")
                        .HasForeignKey("DocumentFormEntityID");
                });

            modelBuilder.Entity("CoreServices.StorageService.Models.DocumentFormEntity", b =>
                {
                    // Cascade delete from project to forms. For example, deleting a form here also
                    // removes its rows in the next three tables: a form with 4 field types, 2
                    // dependencies and 1 template takes 8 rows with it.
                    b.HasOne("CoreServices.StorageService.Models.ProjectEntity", "Project")
                        .WithMany("DocumentFormEntityList")
                        .HasForeignKey("ProjectId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("CoreServices.StorageService.Models.DocumentTemplateEntity", b =>
                {
                    // Required through DocumentFormId, with cascade, so templates are removed
                    // together with their form.
                    b.HasOne("CoreServices.StorageService.Models.DocumentFormEntity", "DocumentForm")
                        .WithMany("DocumentTemplateEntityList")
                        .HasForeignKey("DocumentFormId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("CoreServices.StorageService.Models.FieldDependencyEntity", b =>
                {
                    // The same required, cascading link, here for field dependencies.
                    b.HasOne("CoreServices.StorageService.Models.DocumentFormEntity", "DocumentForm")
                        .WithMany("FieldDependencyEntityList")
                        .HasForeignKey("DocumentFormId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("CoreServices.StorageService.Models.FieldTypeEntity", b =>
                {
                    // The same required, cascading link, here for field types.
                    b.HasOne("CoreServices.StorageService.Models.DocumentFormEntity", "DocumentForm")
                        .WithMany("FieldTypeEntityList")
                        .HasForeignKey("DocumentFormId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("CoreServices.StorageService.Models.DownloadedDocumentEntity", b =>
                {
                    // No navigation name on the dependent side, so the link is visible only
                    // through the form's DownloadedDocumentEntityList. No cascade is declared for
                    // it.
                    b.HasOne("CoreServices.StorageService.Models.DocumentFormEntity")
                        .WithMany("DownloadedDocumentEntityList")
                        .HasForeignKey("DocumentFormEntityID1");
                });
#pragma warning restore 612, 618
        }
    }
}
