using System;
using CoreServices.StorageService.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace CoreServices.Migrations
{
    [DbContext(typeof(QualityDbContext))]
    [Migration("20190227121255_AddImportedAtDate")]
    partial class AddImportedAtDate
    {
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.0-preview3-35497");

            modelBuilder.Entity("CoreServices.StorageService.Model.SettingsEntry", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("GlobalID");

                    b.Property<string>("Name");

                    b.Property<string>("NamesTranslated");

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

            modelBuilder.Entity("CoreServices.StorageService.Models.DocumentEntity", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("AttachementLocalFilenameListJson");

                    b.Property<string>("AttachementMimeTypesBlobbed");

                    b.Property<DateTime>("CreateDate");

                    b.Property<string>("Discriminator")
                        .IsRequired();

                    b.Property<int?>("DocumentFormEntityID");

                    b.Property<int>("DocumentFormId");

                    b.Property<string>("GlobalID");

                    b.Property<DateTime>("ImportedAt");

                    b.Property<string>("InitialLocationBlobbed");

                    b.Property<bool>("IsAffectedByRefresh");

                    b.Property<string>("LastDraftFieldInvalidJson");

                    b.Property<bool>("LastDraftInvalid");

                    b.Property<string>("Name");

                    b.Property<string>("NamesTranslated");

                    b.Property<string>("OutgoingJson");

                    b.Property<string>("PinListBlobbed");

                    b.Property<string>("RefreshedPropertiesBlobbed");

                    b.Property<string>("SentDate");

                    b.Property<string>("ServerCheckAttachments");

                    b.Property<bool>("Valid");

                    b.HasKey("ID");

                    b.HasIndex("DocumentFormEntityID");

                    b.ToTable("DocumentEntity");

                    b.HasDiscriminator<string>("Discriminator").HasValue("DocumentEntity");
                });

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

                    b.Property<string>("ClassificationPropertiesBlobbed");

                    b.Property<string>("CostsPropertiesBlobbed");

                    b.Property<string>("CreateHomescreenConfigurationBlobbed");

                    b.Property<string>("CreateScreenConfigurationClassBlobbed");

                    b.Property<string>("DescriptionPropertiesBlobbed");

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

                    b.Property<int>("ProjectId");

                    b.Property<string>("ReadonlyPropertiesBlobbed");

                    b.Property<string>("ResponsibilityPropertiesBlobbed");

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

            modelBuilder.Entity("CoreServices.StorageService.Models.DownloadedDocumentEntity", b =>
                {
                    b.HasBaseType("CoreServices.StorageService.Models.DocumentEntity");

                    b.Property<string>("CheckAttachementLocalFilenameListJson");

                    b.Property<string>("CheckAttachementMimeTypesBlobbed");

                    b.Property<int?>("DocumentFormEntityID1");

                    b.Property<bool>("IsNew");

                    b.Property<DateTime>("LastUpdateDate");

                    b.Property<int>("Status");

                    b.HasIndex("DocumentFormEntityID1");

                    b.HasDiscriminator().HasValue("DownloadedDocumentEntity");
                });

            modelBuilder.Entity("CoreServices.StorageService.Models.DocumentEntity", b =>
                {
                    b.HasOne("CoreServices.StorageService.Models.DocumentFormEntity", "DocumentFormEntity")
                        .WithMany("DocumentEntityList")
                        .HasForeignKey("DocumentFormEntityID");
                });

            modelBuilder.Entity("CoreServices.StorageService.Models.DocumentFormEntity", b =>
                {
                    b.HasOne("CoreServices.StorageService.Models.ProjectEntity", "Project")
                        .WithMany("DocumentFormEntityList")
                        .HasForeignKey("ProjectId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("CoreServices.StorageService.Models.DocumentTemplateEntity", b =>
                {
                    b.HasOne("CoreServices.StorageService.Models.DocumentFormEntity", "DocumentForm")
                        .WithMany("DocumentTemplateEntityList")
                        .HasForeignKey("DocumentFormId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("CoreServices.StorageService.Models.FieldDependencyEntity", b =>
                {
                    b.HasOne("CoreServices.StorageService.Models.DocumentFormEntity", "DocumentForm")
                        .WithMany("FieldDependencyEntityList")
                        .HasForeignKey("DocumentFormId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("CoreServices.StorageService.Models.FieldTypeEntity", b =>
                {
                    b.HasOne("CoreServices.StorageService.Models.DocumentFormEntity", "DocumentForm")
                        .WithMany("FieldTypeEntityList")
                        .HasForeignKey("DocumentFormId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("CoreServices.StorageService.Models.DownloadedDocumentEntity", b =>
                {
                    b.HasOne("CoreServices.StorageService.Models.DocumentFormEntity")
                        .WithMany("DownloadedDocumentEntityList")
                        .HasForeignKey("DocumentFormEntityID1");
                });
#pragma warning restore 612, 618
        }
    }
}
