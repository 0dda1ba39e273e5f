using CoreServices.Interfaces;
using CoreServices.StorageService.Models;
using Quality.Services;
using Xunit;

namespace Quality.Tests.App
{
    public class ServicesTests
    {
        [Fact]
        public void AFieldsRightFollowsTheMembersRoles()
        {
            var field = new FieldTypeEntity { SendingAllowedFor = new[] { "inspector" }, DisplayAllowedFor = new[] { "viewer" } };
            var rights = new FieldRightsService();

            Assert.True(rights.GetUserRights(new ProjectMember { RolesId = "worker,inspector" }, field, Rights.send));
            Assert.False(rights.GetUserRights(new ProjectMember { RolesId = "worker,viewer" }, field, Rights.send));
            Assert.True(rights.GetUserRights(new ProjectMember { RolesId = "viewer" }, field, Rights.display));
            Assert.Null(rights.GetUserRights(new ProjectMember { RolesId = "inspector" }, new FieldTypeEntity(), Rights.send));
            Assert.Null(rights.GetUserRights(null, field, Rights.send));
        }

        [Fact]
        public void AKeyIsLocalisedFromTheAppResourcesAndAMissingOneStaysAsItIs()
        {
            var translation = new TranslationService();

            Assert.Equal("OK", translation.Localize("ok"));
            Assert.Equal("noSuchKey", translation.Localize("noSuchKey"));
        }
    }
}
