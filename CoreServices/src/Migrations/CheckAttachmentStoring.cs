/*
 * An Entity Framework Core migration: Up adds two nullable string columns to the DocumentEntity
 * table, and Down drops those same two columns to undo it.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace CoreServices.Migrations
{
    public partial class CheckAttachmentStoring : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing rows get null and need no default value.
            migrationBuilder.AddColumn<string>(
                name: "CurrentCheckAttachementLocalFilenameListJson",
                table: "DocumentEntity",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "CurrentCheckAttachementMimeTypesBlobbed",
                table: "DocumentEntity",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns also deletes any values stored in them since Up ran.
            migrationBuilder.DropColumn(
                name: "CurrentCheckAttachementLocalFilenameListJson",
                table: "DocumentEntity");

            migrationBuilder.DropColumn(
                name: "CurrentCheckAttachementMimeTypesBlobbed",
                table: "DocumentEntity");
        }
    }
}
