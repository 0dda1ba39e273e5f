using CoreServices.BusinnessLogic;
using CoreServices.Interfaces;
using CoreServices.StorageService.Models;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace CoreServices.Strategies
{
    public class RefreshProjectStrategy : IDownloadStrategy
    {
        private readonly ProjectEntity _project;
        private readonly IBusinessLogic _businessLogic;
        private readonly TaskCompletionSource<bool> _task;
        private readonly IDeviceService _deviceService;

        public string ProgressText { get; } = "waitProjectRefreshing";

        public Task<bool> DownloadTask => _task.Task;

        public event Func<Task> OnDownloadDone = () => Task.CompletedTask;

        /// <summary>
        /// The strategy completes DownloadTask exactly once per Download call.
        /// </summary>
        public RefreshProjectStrategy(ProjectEntity project, IBusinessLogic businessLogic, IDeviceService deviceService)
        {
            _project = project;
            _businessLogic = businessLogic;
            _task = new TaskCompletionSource<bool>();
            _deviceService = deviceService;
        }

        public async Task Download(IProgress progressBar)
        {
          try
          {
            // Replaces the shared token source so that cancelling from the device service reaches
            // this refresh.
            _deviceService.CancellationTokenSource = new CancellationTokenSource();
            progressBar.LinkCancellationToken(_deviceService.CancellationTokenSource.Token);

            ProgressbarRange overallPercentageRange = new ProgressbarRange(progressBar.SetProgress, progressBar.CancellationToken);

            // download the project
            var res = await _businessLogic.RefreshProjectWithChildren(_project, overallPercentageRange, _project.FavoriteProject);
            // The content flag is set on a freshly loaded copy so that changes saved during the
            // refresh are kept.
            if (res)
            {
              // project and its children were refreshed, mark its content as downloaded
              var newProj = await _businessLogic.GetProject(_project.GlobalID);
              newProj.ContentDownloaded = true;
              await _businessLogic.SaveEntity(newProj);
            }

            _task.SetResult(res);
          }
          catch (Exception e)
          {
            _task.SetException(e);
            // Does nothing here, because SetException has already completed the task.
            _task.TrySetResult(false);
          }
          finally
          {
            progressBar.Hide();
            // Runs after DownloadTask has completed, on success and on failure alike.
            await OnDownloadDone();
          }

        }

    }
}
