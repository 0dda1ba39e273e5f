/*
 * Adds a required ImportedAt date column to the DocumentEntity table in Up and removes it in Down,
 * so reverting restores the earlier schema but discards stored import dates.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace CoreServices.Migrations
{
    public partial class AddImportedAtDate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Rows already in the table need a value for this non-nullable column, so they receive
            // DateTime.MinValue.
            migrationBuilder.AddColumn<DateTime>(
                name: "ImportedAt",
                table: "DocumentEntity",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "ImportedAt",
                table: "DocumentEntity");
        }
    }
}
