/*
 * Holds what a version migration needs: the database context, the version string passed in, the
 * message and device services taken from the service pack, and the plain and secure storage
 * services. PerformMigration returns an already completed task.
 */
using CoreServices.Interfaces;
using CoreServices.StorageService.Data;
using CoreServices.StorageService.Models;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;

namespace CoreServices.Migrations
{
    public class VersionMigrator
    {
        private readonly IMessageService _messageService;
        private readonly IDeviceService _deviceService;
        private readonly Base.IoC.Interfaces.IStorageService _storageService;
        private readonly ISecureStorageService _secureStorageService;
        private QualityDbContext _dbContext;
        private AppInfo _appInfo;
        private readonly string _version;

        /// <summary>
        /// The message and device services are read from servicePack here, so servicePack must not
        /// be null.
        /// </summary>
        public VersionMigrator(QualityDbContext qualityDbContext, string version, IServicePack servicePack, Base.IoC.Interfaces.IStorageService storageService, ISecureStorageService secureStorageService)
        {
            _messageService = servicePack.MessageService;
            _deviceService = servicePack.Device;
            _storageService = storageService;
            _secureStorageService = secureStorageService;
            _dbContext = qualityDbContext;
            _version = version;
        }

        public Task PerformMigration()
        {
            return Task.CompletedTask;
        }
    }
}
