/*
 * Wraps an Entity Framework Core SQLite database that holds projects, document forms and their
 * child rows, plus string key/value settings. Most operations are exposed as Tasks. The methods
 * here run their database work through one static semaphore: each takes it, queries or saves, and
 * releases it in a finally block. Code that already holds the semaphore must save through
 * base.SaveChangesAsync or SaveEntityUnsafeAsync, because the overridden SaveChangesAsync waits on
 * the same non-reentrant semaphore. The typed wrapper methods read and append child collections by
 * navigation-property name through the generic GetRelated and AddRelated helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CoreServices.PersistentSettings;
using CoreServices.StorageService.Models;
using Microsoft.EntityFrameworkCore;
using CoreServices.StorageService.Model;
using CoreServices.Interfaces;
using VelvoNia.Common;

namespace CoreServices.StorageService.Data
{
    /// <summary>
    /// The last four methods store string settings as SettingsEntry rows, one row per key, next to
    /// the content tables.
    /// </summary>
    public class QualityDbContext : DbContext, ITPService, ISettingsBakingStore
    {
        #region Properties

        /// <summary>
        /// Static, so every instance of this context in the process shares it, and the methods
        /// below touch the database one at a time even across instances. With maxCount 1 and no
        /// reentrancy, code holding it must never call another method that waits on it, or it
        /// blocks itself.
        /// </summary>
        private static readonly SemaphoreSlim Lock = new SemaphoreSlim(initialCount: 1, maxCount: 1);
        
        /// <summary>
        /// When true, OnConfiguring adds nothing, so the options passed to the second constructor
        /// alone choose the provider and connection.
        /// </summary>
        private bool _runFromTests;

        public DbSet<ProjectEntity> ProjectEntity { get; set; }

        public DbSet<DocumentFormEntity> DocumentFormEntity { get; set; }

        public DbSet<DocumentEntity> DocumentEntity { get; set; }

        public DbSet<DownloadedDocumentEntity> DownloadedDocumentEntity { get; set; }

        public DbSet<DocumentTemplateEntity> DocumentTemplateEntity { get; set; }

        public DbSet<FieldTypeEntity> FieldTypeEntity { get; set; }

        public DbSet<FieldDependencyEntity> FieldDependencyEntity { get; set; }

        public DbSet<Model.SettingsEntry> SettingsEntry { get; set; }

        public DbSet<AppInfo> AppInfo { get; set; }
        
        #endregion

        #region Contructor

        /// <summary>
        /// The connection comes from OnConfiguring. Migrate applies any pending migrations on every
        /// construction, so the schema is current before the first query.
        /// </summary>
        public QualityDbContext()
        {
            Database.Migrate();
        }

        public QualityDbContext(DbContextOptions<QualityDbContext> options, bool runFromTests) : base(options)
        {
            // Must be assigned before Migrate, because Migrate is the first database use and
            // triggers OnConfiguring, which reads this flag.
            _runFromTests = runFromTests;
            Database.Migrate();
        }

        #endregion
        
        #region Setup Database

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // NOTES: Since EF uses the DatabaseManager in every app
            // we can not init it in here, becaause only the current app
            // should have the ability to use it because of lifecycle of the app.
            // So to init it, just use more specific contructor.
            if (_runFromTests)
                return;

            var deviceService = IoC.Get<IDeviceService>();
            // A null DeviceStoragePath falls back to an empty string, and Path.Combine then yields
            // only the file name, a path relative to the working directory.
            var storagePath = deviceService?.DeviceStoragePath ?? string.Empty;
            // Foreign Keys=False tells the SQLite provider not to enforce foreign key constraints
            // on this connection. EnableSensitiveDataLogging lets EF include parameter values in
            // its log messages and exceptions.
            optionsBuilder
                .UseSqlite($"Filename={Path.Combine(storagePath, deviceService.GetDbFileName)};Foreign Keys=False")
                .EnableSensitiveDataLogging(true);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // One-to-many from a project to its forms, with DocumentFormEntity.Project as the
            // inverse; the next call configures the same relation from the form side.
            modelBuilder.Entity<ProjectEntity>()
                .HasMany(p => p.DocumentFormEntityList)
                .WithOne(df => df.Project);

            modelBuilder.Entity<DocumentFormEntity>()
                .HasOne(df => df.Project);

            modelBuilder.Entity<DocumentFormEntity>()
                .HasMany(p => p.FieldTypeEntityList)
                .WithOne(df => df.DocumentForm);

            modelBuilder.Entity<DocumentFormEntity>()
                .HasMany(p => p.DocumentEntityList)
                .WithOne(df => df.DocumentFormEntity);

            // No WithOne is given, so DownloadedDocumentEntity needs no navigation back to its
            // form for this relation.
            modelBuilder.Entity<DocumentFormEntity>()
                .HasMany(p => p.DownloadedDocumentEntityList);

            modelBuilder.Entity<DocumentFormEntity>()
                .HasMany(p => p.DocumentTemplateEntityList)
                .WithOne(df => df.DocumentForm);

            modelBuilder.Entity<DocumentFormEntity>()
                .HasMany(p => p.FieldDependencyEntityList)
                .WithOne(df => df.DocumentForm);
        }
                
        /// <summary>
        /// Empties the seven content tables one after another, each in its own locked
        /// delete-and-save; SettingsEntry and AppInfo rows are kept. If one step throws, the
        /// awaited chain stops and later tables keep their rows.
        /// </summary>
        public async Task CleanDb()
        {
            await Clear(ProjectEntity);
            await Clear(DocumentFormEntity);
            await Clear(DocumentEntity);
            await Clear(DownloadedDocumentEntity);
            await Clear(DocumentTemplateEntity);
            await Clear(FieldTypeEntity);
            await Clear(FieldDependencyEntity);
        }

        /// <summary>
        /// Runs on the thread pool and blocks that pool thread in Wait until the semaphore is free.
        /// RemoveRange(dbSet) enumerates the set, loading every row and marking it Deleted.
        /// base.SaveChangesAsync is used because the override would wait on the semaphore already
        /// held here.
        /// </summary>
        private Task Clear<T>(DbSet<T> dbSet) where T : class
        {
            return Task.Run(async () =>
                {
                    try
                    {
                        Lock.Wait();
                        dbSet.RemoveRange(dbSet);
                        await base.SaveChangesAsync();
                    }
                    finally
                    {
                        Lock.Release();
                    }
                }
            );
        }

        public async Task<bool> IsDataPresentAndIntegral()
        {
            try
            {                
                // True only when the stored download_success setting equals "1" and at least one
                // project row exists. ProjectEntity.Any runs only after the setting check has
                // passed.
                return await Settings.Get(SettingsDefinitions.download_success, StorageType.Databse) == "1" && ProjectEntity.Any();
            }
            catch (Exception ex)
            {
                // A missing ProjectEntity table, as before migrations have created it, counts as
                // plain "no data" and is not logged. Any other failure is logged. Both cases
                // return false.
                if (!ex.Message.Equals("no such table: ProjectEntity"))
                    Logger.Error($"IsDataPresentAndIntegral exception:", ex);
                return false;
            }
        }
        #endregion

        #region ProjectEntity

        /// <summary>
        /// Loads every project with its DocumentFormEntityList filled in through a single Include.
        /// </summary>
        public Task<List<ProjectEntity>> GetAllProjectsAsync()
        {
            return Task.Run(async () =>
            {
                try
                {
                    await Lock.WaitAsync();

                    var projects = await ProjectEntity.Include(p => p.DocumentFormEntityList).ToListAsync();

                    return projects;
                }
                finally
                {
                    Lock.Release();
                }
            });
        }

        public Task<ProjectEntity> GetProject(string projectId)
        {
            return Task.Run(async () =>
            {
                try
                {
                    await Lock.WaitAsync();

                    // The query runs synchronously on the pool thread and gives null when no
                    // project has this GlobalID.
                    var projects = ProjectEntity
                        .Include(p => p.DocumentFormEntityList)
                        .FirstOrDefault(p => p.GlobalID == projectId);
                    
                    return projects;
                }
                finally
                {
                    Lock.Release();
                }
            });
        }

        #endregion

        #region DocumentFormEntity

        public Task<DocumentFormEntity> GetDocumentForm(string docFormId)
        {
            return Task.Run(async () =>
            {
                try
                {
                    await Lock.WaitAsync();

                    // Null when no form has the GlobalID; Include fills the Project navigation of
                    // the form it finds.
                    var form = DocumentFormEntity
                        .Include(d => d.Project)
                        .FirstOrDefault(p => p.GlobalID == docFormId);
                    
                    return form;
                }
                finally
                {
                    Lock.Release();
                }
            });
        }

        public async Task<IEnumerable<DocumentFormEntity>> GetDocumentFormDefForProject(ProjectEntity project)
        {
            // A project whose ID no longer matches a stored row yields an empty sequence, because
            // GetRelated answers a missing parent that way.
            return await GetRelated<ProjectEntity, DocumentFormEntity>(project, nameof(Models.ProjectEntity.DocumentFormEntityList));
        }

        public async Task<IEnumerable<FieldTypeEntity>> GetFieldsForDocumentForm(
            DocumentFormEntity documentType, Action<double> updateProgress = null, double progressAvailable = default)
        {
            var fieldTypes =
                await GetRelated<DocumentFormEntity, FieldTypeEntity>(documentType, nameof(Models.DocumentFormEntity.FieldTypeEntityList));
            // Sorted by SequenceNumber ascending: fields numbered 3, 1 and 2 come back as 1, 2, 3.
            return fieldTypes.OrderBy(f => f.SequenceNumber);
        }

        public async Task<IEnumerable<DocumentTemplateEntity>> GetDocumentTemplatesForDocumentForm(
            DocumentFormEntity documentType)
        {
            return await GetRelated<DocumentFormEntity, DocumentTemplateEntity>(documentType,
                nameof(Models.DocumentFormEntity.DocumentTemplateEntityList));
        }

        public async Task<IEnumerable<FieldDependencyEntity>> GetFieldDependencyForDocumentForm(
            DocumentFormEntity documentType)
        {
            return await GetRelated<DocumentFormEntity, FieldDependencyEntity>(documentType,
                nameof(Models.DocumentFormEntity.FieldDependencyEntityList));
        }

        #endregion

        #region DocumentEntity

        public async Task<IEnumerable<DocumentEntity>> GetDocuments(DocumentFormEntity documentForm)
        {
            return await GetRelated<DocumentFormEntity, DocumentEntity>(documentForm, nameof(Models.DocumentFormEntity.DocumentEntityList));
        }

        public async Task<DocumentEntity> AddDocumentForDocumentForm(DocumentFormEntity documentForm, DocumentEntity document)
        {
            // Appends the document to the DocumentEntityList of the instance passed in and saves
            // that form, which stores the document with it.
            return await AddRelated(documentForm, document, nameof(Models.DocumentFormEntity.DocumentEntityList));
        }

        public async Task AddDocumentForDocumentForm(DocumentFormEntity documentForm, IEnumerable<DocumentEntity> document)
        {
            await AddRelated(documentForm, document, nameof(Models.DocumentFormEntity.DocumentEntityList));
        }

        #endregion

        #region DownloadedDocumentEntity

        public async Task<IEnumerable<DownloadedDocumentEntity>> GetDownloadedDocuments(DocumentFormEntity documentForm)
        {
            return await GetRelated<DocumentFormEntity, DownloadedDocumentEntity>(documentForm, nameof(Models.DocumentFormEntity.DownloadedDocumentEntityList));
        }
        
        /// <summary>
        /// Paged query that filters, sorts descending by keySelector, skips, then takes. Example:
        /// skipCount 20 and pageSize 10 return items 21 to 30 of that order, or fewer or none when
        /// the filter matches fewer rows.
        /// </summary>
        public Task<List<T>> GetQueriedEntities<T, TCriteria>(
            Expression<Func<T, bool>> predicate, Expression<Func<T, TCriteria>> keySelector,
            int skipCount, int pageSize)
            where T : Entity
        {
            return Task.Run(async () =>
            {
                try
                {
                    await Lock.WaitAsync();
                    var files = await Set<T>()
                        .Where(predicate)
                        .OrderByDescending(keySelector)
                        .Skip(skipCount)
                        .Take(pageSize)
                        .ToListAsync();
                    return files;
                }
                finally
                {
                    Lock.Release();
                }
            });
        }

        public Task<int> CountEntities<T>(Expression<Func<T, bool>> predicate)
            where T : Entity
        {
            return Task.Run(async () =>
            {
                try
                {
                    await Lock.WaitAsync();
                    // Count runs synchronously on the pool thread; the caller still receives a
                    // Task.
                    return Set<T>().Count(predicate);
                }
                finally
                {
                    Lock.Release();
                }
            });
        }

        public async Task<DownloadedDocumentEntity> AddDownloadedDocumentForDocumentForm(DocumentFormEntity documentForm, DownloadedDocumentEntity document)
        {
            return await AddRelated(documentForm, document, nameof(Models.DocumentFormEntity.DownloadedDocumentEntityList));
        }

        public async Task AddDownloadedDocumentForDocumentForm(DocumentFormEntity documentForm, IEnumerable<DownloadedDocumentEntity> documents)
        {
            await AddRelated(documentForm, documents, nameof(Models.DocumentFormEntity.DownloadedDocumentEntityList));
        }

        #endregion AddRelated

        #region AddingRelationsMethods

        public async Task<DocumentFormEntity> AddDocumentFormToProject(ProjectEntity project, DocumentFormEntity documentForm)
        {
            return await AddRelated(project, documentForm, nameof(Models.ProjectEntity.DocumentFormEntityList));
        }

        public virtual async Task<FieldTypeEntity> AddFieldToDocumentForm(DocumentFormEntity documentForm,
            FieldTypeEntity fieldType)
        {
            return await AddRelated(documentForm, fieldType, nameof(Models.DocumentFormEntity.FieldTypeEntityList));
        }

        public Task AddFieldToDocumentForm(DocumentFormEntity documentForm,
            IEnumerable<FieldTypeEntity> fieldTypes)
        {
            return AddRelated(documentForm, fieldTypes, nameof(Models.DocumentFormEntity.FieldTypeEntityList));
        }

        public virtual async Task<DocumentTemplateEntity> AddDocumentTemplateToDocumentForm(
            DocumentFormEntity documentForm, DocumentTemplateEntity documentTemplate)
        {
            return await AddRelated(documentForm, documentTemplate, nameof(Models.DocumentFormEntity.DocumentTemplateEntityList));
        }

        public virtual async Task<FieldDependencyEntity> AddFieldDependencyToDocumentForm(
            DocumentFormEntity documentForm, FieldDependencyEntity fieldDependency)
        {
            return await AddRelated(documentForm, fieldDependency, nameof(Models.DocumentFormEntity.FieldDependencyEntityList));
        }

        public Task AddFieldDependencyToDocumentForm(
            DocumentFormEntity documentForm, IEnumerable<FieldDependencyEntity> fieldDependencies)
        {
            return AddRelated(documentForm, fieldDependencies, nameof(Models.DocumentFormEntity.FieldDependencyEntityList));
        }

        #endregion

        #region Storage

        public void ClearDownloadedDocuments()
        {
            Clear(DownloadedDocumentEntity);
        }

        #endregion Storage

        #region BaseMethods

        public Task<bool> DeleteEntity<T>(T entity) where T : Entity
        {
            return Task.Run(async () =>
            {
                try
                {
                    await Lock.WaitAsync();
                    // Looks the row up again by ID inside this context, so a detached or foreign
                    // instance can still be matched. A missing row is not an error: nothing is
                    // removed, the save writes nothing and the result is true.
                    var local = await Set<T>().FirstOrDefaultAsync(e => e.ID == entity.ID);
                    if (local != null)
                        Set<T>().Remove(local);

                    await base.SaveChangesAsync();
                    return true;
                }
                catch (Exception ex)
                {
                    // A failure whose message is "Sequence contains no elements" returns false
                    // without logging. Every other failure is logged, then also returns false.
                    if (!ex.Message.Equals("Sequence contains no elements"))
                        Logger.Error($"DeleteEntity exception:", ex);
                    return false;
                }
                finally
                {
                    Lock.Release();
                }
            });
        }

        public Task<bool> DeleteEntityWithChildren<T>(int id) where T : Entity
        {
            return Task.Run(async () =>
            {
                try
                {
                    await Lock.WaitAsync();
                    var entities = Set<T>();
                    // Remove needs a tracked instance, so the row is loaded by primary key first.
                    // An unknown id removes nothing and still returns true.
                    var local = entities.FirstOrDefault(entity => entity.ID == id);

                    if (local != null) entities.Remove(local);

                    await base.SaveChangesAsync();
                    return true;
                }
                catch (Exception ex)
                {
                    if (!ex.Message.Equals("Sequence contains no elements"))
                        Logger.Error($"DeleteEntityWithChildren exception:", ex);
                    return false;
                }
                finally
                {
                    Lock.Release();
                }
            });
        }

        public Task<bool> DeleteEntitiesWithChildren<T>(HashSet<int> ids) where T : Entity
        {
            return Task.Run(async () =>
            {
                try
                {
                    await Lock.WaitAsync();
                    var entities = Set<T>();
                    // The query is deferred until RemoveRange enumerates it, which loads each row
                    // whose ID is in ids and marks it Deleted. An empty set removes nothing and
                    // still returns true.
                    var result = entities.Where(entity => ids.Contains(entity.ID));
                    entities.RemoveRange(result);

                    await base.SaveChangesAsync();
                    return true;
                }
                catch (Exception ex)
                {
                    if (!ex.Message.Equals("Sequence contains no elements"))
                        Logger.Error($"DeleteEntityWithChildren exception:", ex);
                    return false;
                }
                finally
                {
                    Lock.Release();
                }
            });
        }

        /// <summary>
        /// Reloads the parent by ID in this context and includes the named navigation, so the
        /// result reflects the stored rows, not the caller's copy of the parent. relationName must
        /// name a List&lt;T2&gt; property of T1.
        /// </summary>
        public Task<IEnumerable<T2>> GetRelated<T1, T2>(T1 parent, string relationName)
            where T1 : Entity
            where T2 : Entity
        {
            return Task.Run(async () =>
            {
                try
                {
                    await Lock.WaitAsync();

                    // FirstAsync throws InvalidOperationException when no row has the parent's ID,
                    // and the catch below turns that into an empty list.
                    var obj = await Set<T1>().Where(e => e.ID == parent.ID).Include(relationName).FirstAsync();
                    // The navigation is found by reflection. If no property matches,
                    // FirstOrDefault gives null and GetValue raises NullReferenceException, which
                    // is also answered with an empty list.
                    var propertyValue = obj.GetType().GetRuntimeProperties()
                        .FirstOrDefault(p => p.Name.Is(relationName)).GetValue(obj);

                    // Copies into a new List, so callers can change the result without touching
                    // the tracked collection. A property that is not a List<T2> throws
                    // InvalidCastException, which neither catch handles.
                    return (IEnumerable<T2>) new List<T2>((List<T2>) propertyValue);
                }
                catch (NullReferenceException ex)
                {
                    Logger.Error("Exception in DatabaseManager::GetRelated<> ", ex);
                    return new List<T2>();
                }
                catch (InvalidOperationException ex)
                {
                    Logger.Error("Exception in DatabaseManager::GetRelated<> ", ex);
                    return new List<T2>();
                }
                finally
                {
                    Lock.Release();
                }
            });
        }

        /// <summary>
        /// Works on the collection of the parent instance the caller passed, not a reloaded one,
        /// then saves that parent through SaveEntityUnsafeAsync so the new child is written with
        /// it. The collection must already be a non-null List&lt;T2&gt;.
        /// </summary>
        private Task<T2> AddRelated<T1, T2>(T1 parent, T2 related, string relationName)
            where T1 : Entity
            where T2 : Entity
        {
            return Task.Run(async () =>
            {
                try
                {
                    await Lock.WaitAsync();
                    var propertyValue = parent.GetType().GetRuntimeProperty(relationName).GetValue(parent);

                    var list = (List<T2>) propertyValue;
                    list.Add(related);

                    await SaveEntityUnsafeAsync(parent);
                    return related;
                }
                catch (NullReferenceException ex)
                {
                    // Logged and rethrown, so the caller's await still sees the failure. Other
                    // exception types pass straight through, and the finally releases the
                    // semaphore either way.
                    Logger.Error("Exception in DatabaseManager::AddRelated<> ", ex);
                    throw;
                }
                finally
                {
                    Lock.Release();
                }
            });
        }

        private Task AddRelated<T1, T2>(T1 parent, IEnumerable<T2> related, string relationName)
            where T1 : Entity
            where T2 : Entity
        {
            return Task.Run(async () =>
            {
                try
                {
                    await Lock.WaitAsync();
                    var propertyValue = parent.GetType().GetRuntimeProperty(relationName).GetValue(parent);

                    var list = (List<T2>) propertyValue;
                    // Same path as the single-item overload. An empty sequence leaves the list
                    // unchanged, but the parent is still saved.
                    list.AddRange(related);

                    await SaveEntityUnsafeAsync(parent);
                }
                catch (NullReferenceException ex)
                {
                    Logger.Error("Exception in DatabaseManager::AddRelated<> ", ex);
                    throw;
                }
                finally
                {
                    Lock.Release();
                }
            });
        }

        public Task AddEntities<T>(IEnumerable<T> entities) where T : Entity
        {
            return Task.Run(async () =>
            {
                try
                {
                    await Lock.WaitAsync();
                    var set = Set<T>();
                    // All entities are added first and written in one SaveChanges call.
                    foreach (var entity in entities) set.Add(entity);
                    await base.SaveChangesAsync();
                }
                finally
                {
                    Lock.Release();
                }
            });
        }

        /// <summary>
        /// Locked wrapper around SaveEntityUnsafeAsync for callers that do not already hold the
        /// semaphore.
        /// </summary>
        public Task<int> SaveEntity<T>(T entity) where T : Entity
        {
            return Task.Run(async () =>
            {
                try
                {
                    await Lock.WaitAsync();
                    return await SaveEntityUnsafeAsync(entity);
                }
                finally
                {
                    Lock.Release();
                }
            });
        }

        /// <summary>
        /// Takes no lock, so callers must already hold the semaphore; that is why it saves through
        /// base.SaveChangesAsync and not the locking override.
        /// </summary>
        private async Task<int> SaveEntityUnsafeAsync<T>(T entity) where T : Entity
        {
            // ID 0 marks an entity never stored, so it is added. Any other ID is treated as an
            // existing row and updated. Example: a new entity with ID 0 is inserted, and the ID it
            // holds after the save is returned.
            if (entity.ID != 0)
                Set<T>().Update(entity);
            else
                Set<T>().Add(entity);

            await base.SaveChangesAsync();

            return entity.ID;
        }

        public Task<bool> UpdateEntities<T>(List<T> entities) where T : Entity
        {
            return Task.Run(async () =>
            {
                try
                {
                    await Lock.WaitAsync();
                    // Loads the stored rows whose IDs appear in the input and copies each matching
                    // input's values into the tracked row. Input IDs with no stored row are
                    // skipped, and when an ID appears twice, First picks the earlier item.
                    // Example: inputs with IDs 4, 9 and 4, where only row 4 exists, update row 4
                    // from the first item.
                    Set<T>().Where(f => entities.Select(en => en.ID).Contains(f.ID)).ToList()
                        .ForEach(item => Entry(item).CurrentValues.SetValues(entities.First(en => en.ID == item.ID)));

                    await base.SaveChangesAsync();

                    return true;
                }
                catch (Exception ex)
                {
                    // Any failure, including a failed save, is logged and reported as false
                    // instead of being thrown.
                    Logger.Error("Error during updating entities", ex);
                    return false;
                }
                finally
                {
                    Lock.Release();
                }
            });
        }

        public override async Task<int> SaveChangesAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                // Blocks the calling thread until the lock is free. It is released when the save
                // finishes.
                Lock.Wait(cancellationToken);
                // Code that already holds the semaphore must call base.SaveChangesAsync directly,
                // or this Wait never returns.
                return await base.SaveChangesAsync(cancellationToken);
            }
            finally
            {
                Lock.Release();
            }
        }

        public Task<List<T>> GetTable<T>() where T : Entity
        {
            return Task.Run(async () =>
            {
                try
                {
                    await Lock.WaitAsync();
                    // Loads every row of T into memory in one query.
                    var entities = await Set<T>().ToListAsync();
                    return entities;
                }
                finally
                {
                    Lock.Release();
                }
            });
        }

        /// <summary>
        /// Rollback pending changes tracked in the persistent model
        /// </summary>
        public void RollBackChanges()
        {
            // ToList snapshots the entries first, because changing entry states while enumerating
            // the change tracker would alter the sequence. Only tracked entries are touched, not
            // the database, and the semaphore is not taken.
            foreach (var x in ChangeTracker.Entries().Where(x => x.State != EntityState.Unchanged).ToList())
            {
                switch (x.State)
                {
                    case EntityState.Modified:
                        // Modified entries get their loaded values back, so the instance in memory
                        // matches what was read.
                        x.CurrentValues.SetValues(x.OriginalValues);
                        x.State = EntityState.Unchanged;
                        break;
                    case EntityState.Added:
                        // Added entities were never stored, so detaching them makes the context
                        // forget them.
                        x.State = EntityState.Detached;
                        break;
                    case EntityState.Deleted:
                        // Deleted entries go back to Unchanged, which cancels the pending delete.
                        x.State = EntityState.Unchanged;
                        break;
                }
            }
        }

        public async Task<string> ReadSetting(string key)
        {
            try
            {
                // The blocking Wait runs before the first await, so the calling thread itself
                // blocks while another operation holds the semaphore. The method returns null when
                // no row has the key.
                Lock.Wait();
                var entity = await SettingsEntry.FirstOrDefaultAsync(row => row.key == key);
                return entity?.value;
            }
            finally
            {
                Lock.Release();
            }
        }

        public async Task WriteSetting(string key, string value)
        {
            try
            {
                Lock.Wait();
                // Upsert: an existing row is reused, otherwise a new SettingsEntry with ID 0 is
                // made, and that ID then selects Add or Update.
                var entity = await SettingsEntry.FirstOrDefaultAsync(row => row.key == key) ??
                             new Model.SettingsEntry();
                entity.key = key;
                entity.value = value;
                if (entity.ID == 0)
                    SettingsEntry.Add(entity);
                else
                    SettingsEntry.Update(entity);
                await base.SaveChangesAsync();
            }
            finally
            {
                Lock.Release();
            }
        }

        public async Task ClearAllSettings()
        {
            try
            {
                Lock.Wait();
                // RemoveRange enumerates the set, loading every settings row before marking it
                // Deleted.
                SettingsEntry.RemoveRange(SettingsEntry);
                await base.SaveChangesAsync();
            }
            finally
            {
                Lock.Release();
            }
        }

        public async Task DeleteSetting(string key)
        {
            try
            {
                Lock.Wait();
                var entity = await SettingsEntry.FirstOrDefaultAsync(row => row.key == key);
                // A missing key is a no-op, and the finally still releases the semaphore.
                if (entity == null) return;
                SettingsEntry.Remove(entity);
                await base.SaveChangesAsync();
            }
            finally
            {
                Lock.Release();
            }
        }

        #endregion BaseMethods
    }
}
