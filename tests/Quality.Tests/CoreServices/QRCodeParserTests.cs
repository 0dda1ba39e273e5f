using System.Collections.Generic;
using CoreServices.BusinnessLogic.QRCode;
using CoreServices.StorageService.Models;
using Xunit;
using static Quality.Tests.CoreServices.Seed;

namespace Quality.Tests.CoreServices
{
    public class QRCodeParserTests
    {
        private static readonly List<FieldTypeEntity> Fields = new List<FieldTypeEntity>
        {
            Field(0, "room", "code_list"), Field(1, "area", "float", "float"), Field(2, "count", "integer", "integer"),
            Field(3, "state", "code_list"),
        };

        static QRCodeParserTests()
        {
            Fields[3].ParentSectionIdentifier = "status_properties";
            Fields.ForEach(f => f.VisibleOnlyPreview = false);
        }

        [Fact]
        public void CreateValidatorAcceptsACodeOfTheFormAndSplitsItsValues()
        {
            var result = QRCodeParser.Parse("P:QTY\nroom: a\\, b, c;area: ,5\ncount:3", new QRCodeQualityCreateValidator("P", "QTY", Fields), Fields);

            Assert.Equal(QRCodeError.Ok, result.Error);
            Assert.Equal(new[] { "a, b", "c" }, result.Data["room"]);
            Assert.Equal(new[] { "0,5" }, result.Data["area"]);
        }

        [Theory]
        [InlineData("X:QTY\nroom:a", QRCodeError.WrongProjectOrDocumentType)]
        [InlineData("P:QTY\nstate:open", QRCodeError.WrongProjectOrDocumentType)]
        [InlineData("P:QTY\ncount:three", QRCodeError.WrongProjectOrDocumentType)]
        [InlineData("P:QTY\nroom", QRCodeError.ParsingError)]
        [InlineData("", QRCodeError.Empty)]
        public void CreateValidatorRejectsOtherFormsHiddenFieldsAndBadValues(string code, QRCodeError error)
        {
            Assert.Equal(error, QRCodeParser.Parse(code, new QRCodeQualityCreateValidator("P", "QTY", Fields), Fields).Error);
        }

        [Fact]
        public void FilterValidatorChecksTheApplicationAndKnownValuesOnly()
        {
            Assert.Equal(QRCodeError.Ok, QRCodeParser.Parse("P:QTY\nstate:open", new QRCodeQualityFilterValidator("P", "QTY", Fields), Fields).Error);
            Assert.Equal(QRCodeError.WrongProjectOrDocumentType, QRCodeParser.Parse("P:OTHER\nroom:a", new QRCodeQualityFilterValidator("P", "QTY", Fields), Fields).Error);
            Assert.Equal(QRCodeError.WrongProjectOrDocumentType, QRCodeParser.Parse("P:QTY\narea:x", new QRCodeQualityFilterValidator("P", "QTY", Fields), Fields).Error);
            Assert.Equal(QRCodeError.WrongProjectOrDocumentType, QRCodeParser.Parse("P:QTY\nwall:1", new QRCodeQualityFilterValidator("P", "QTY", Fields), Fields).Error);
        }
    }
}
