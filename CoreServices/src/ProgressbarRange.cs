using System;
using System.Threading;
using CoreServices;

namespace CoreServices
{
    /// <summary>
    /// Maps progress from 0 to 100 onto the absolute span from Left to Right. The root span is 0 to
    /// 1.0, and slices nest inside it.
    /// </summary>
    public class ProgressbarRange
    {
        /// <inheritdoc cref="ProgressbarRange"/> 
        public double Left { get; set; }
        /// <inheritdoc cref="ProgressbarRange"/> 
        public double Right { get; set; }
        /// <inheritdoc cref="ProgressbarRange"/> 
        public CancellationToken Token { get; protected set; }

        private Action<double> _updateProgress;
        public ProgressbarRange(Action<double> updateProgress, CancellationToken token)
        {
            this.Right = 1.0;
            this.Left = 0;
            this._updateProgress = updateProgress;
            this.Token = token;
        }

        private ProgressbarRange(double left, double right, Action<double> updateProgress, CancellationToken token)
        {
            Right = right;
            Left = left;
            this._updateProgress = updateProgress;
            this.Token = token;
        }

        /// <summary>
        /// Creates a sub range for simplified operations.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public ProgressbarRange Slice(int left, int right)
        {
            // Slice bounds are percentages of this range. For example, with a parent range of 0.2
            // to 0.6, Slice(50, 100) gives 0.4 to 0.6.
            double currentRange = (this.Right - this.Left) / 100;
            double newLeft = this.Left + (currentRange * left);

            double newRight = this.Left + (currentRange * right);

            // The child shares the parent's callback and token, so any slice reports to the same
            // progress bar and is cancelled together with it.
            return new ProgressbarRange(newLeft, newRight, this._updateProgress, Token);
        }

        /// <summary>
        /// This method updates the progress with data between 0-100, and this number will recalculate and feed progress in side a defined range.
        /// </summary>
        /// <param name="progress">From 0 to 100</param>
        public void Update(double progress)
        {
            double currentRange = (this.Right - this.Left) / 100;

            // Progress of 50 within a range of 0.4 to 0.6 reports 0.5. Values are not clamped, so
            // input outside 0 to 100 reports outside the range.
            var newUpdateValue = this.Left + (currentRange * progress);

            _updateProgress?.Invoke(newUpdateValue);

            // The check runs after reporting, so the value is still shown before an
            // OperationCanceledException stops the caller.
            this.Token.ThrowIfCancellationRequested();
        }
    }
}
