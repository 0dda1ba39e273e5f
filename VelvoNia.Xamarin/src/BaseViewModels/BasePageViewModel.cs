using VelvoNia.Xamarin.BaseViews;

namespace VelvoNia.Xamarin.BaseViewModels
{
    /// <summary>
    /// View model of a page: Initialize builds its commands and bars through the Initialize hooks.
    /// </summary>
    public abstract class BasePageViewModel : BaseViewModel
    {
        /// <summary>
        /// True once BlockBackButtonOnThisPage was called: the hardware back button leaves the page
        /// where it is.
        /// </summary>
        public bool IsBackButtonBlocked { get; private set; }

        protected BasePageViewModel(IBasePageServices services)
        {
        }

        public virtual void Initialize()
        {
            InitializeCommands();
            InitializeNavigationBar();
            InitializeUpperToolBar();
            InitializeBottomToolBar();
        }

        public void BlockBackButtonOnThisPage()
        {
            IsBackButtonBlocked = true;
        }

        /// <summary>
        /// Called by the page when the hardware back button is pressed; true when the press is handled
        /// here and the page stays.
        /// </summary>
        public virtual bool OnBackButtonPressed()
        {
            return IsBackButtonBlocked;
        }

        protected virtual void InitializeCommands()
        {
        }

        protected virtual void InitializeNavigationBar()
        {
        }

        protected virtual void InitializeUpperToolBar()
        {
        }

        protected virtual void InitializeBottomToolBar()
        {
        }
    }
}
