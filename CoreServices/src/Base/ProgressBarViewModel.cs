using System.Threading;

namespace CoreServices.Base
{
    /// <summary>
    /// The progress bar of a page: Progress runs from 0 to 1, by steps (ProgressOneStep) or set directly,
    /// and the cancel button cancels its CancellationTokenSource.
    /// </summary>
    public class ProgressBarViewModel : BaseComponentViewModel, IProgress
    {
        private readonly ITranslationService _translationService;
        private int _steps = 100;
        private int _currentStep;

        public ProgressBarViewModel(ITranslationService translationService)
        {
            _translationService = translationService;
            CancellationTokenSource = new CancellationTokenSource();
            IsCancelButtonEnabled = true;
        }

        public ProgressMode Mode
        {
            get => GetValue<ProgressMode>();
            set => SetValue(value);
        }

        public string Text
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string CounterText
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string CancelButtonText
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public bool IsCancelButtonEnabled
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public double Progress
        {
            get => GetValue<double>();
            set => SetValue(value);
        }

        public CancellationTokenSource CancellationTokenSource { get; private set; }

        public CancellationToken CancellationToken => CancellationTokenSource.Token;

        public bool IsCancellationRequested => CancellationTokenSource.IsCancellationRequested;

        public void Show(string text, int steps)
        {
            Text = text;
            _steps = steps;
            ResetProgress();
            Show();
        }

        public void ShowLocalised(string key, int steps = 100, CancellationTokenSource cancellationTokenSource = null)
        {
            CancellationTokenSource = cancellationTokenSource ?? new CancellationTokenSource();
            CancelButtonText = _translationService?.Localize("cancel");
            Show(_translationService?.Localize(key) ?? key, steps);
        }

        public void LinkCancellationToken(CancellationToken existingToken)
        {
            CancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(CancellationTokenSource.Token, existingToken);
        }

        public void ProgressOneStep()
        {
            ProgressXSteps(1);
        }

        public void ProgressXSteps(int numberOfSteps)
        {
            _currentStep += numberOfSteps;
            UpdateCounter();
        }

        public void SetProgress(double progress)
        {
            Progress = progress;
        }

        public void UpdateProgress(double progress, string text)
        {
            Progress = progress;
            Text = text;
        }

        public void ResetProgress()
        {
            _currentStep = 0;
            UpdateCounter();
        }

        public void Cancel()
        {
            CancellationTokenSource.Cancel();
        }

        public void OverrideCancelButtonText(string text)
        {
            CancelButtonText = text;
        }

        public void OverrideText(string text)
        {
            Text = text;
        }

        public void OverrideNumberOfSteps(int numberOfSteps, bool resetCurrentProgress)
        {
            _steps = numberOfSteps;
            if (resetCurrentProgress)
            {
                _currentStep = 0;
            }
            UpdateCounter();
        }

        public void DisableCancelButton()
        {
            IsCancelButtonEnabled = false;
        }

        public void EnableCancelButton()
        {
            IsCancelButtonEnabled = true;
        }

        private void UpdateCounter()
        {
            Progress = _steps <= 0 ? 0 : System.Math.Min(1.0, (double)_currentStep / _steps);
            CounterText = Mode == ProgressMode.Counter ? $"{_currentStep}/{_steps}" : $"{(int)(Progress * 100)} %";
        }
    }
}
