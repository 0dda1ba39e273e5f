using System;

namespace CoreServices.Base
{
    public class BaseComponentViewModel : BaseViewModel, IViewComponent
    {

        /// <summary>
        /// Flag interno que determina si la vista esta visible
        /// </summary>
        public bool IsVisible
        {
            get => GetValue<bool>();
            private set => SetValue(value);
        }

        /// <summary>
        /// Evento que se lanza en el momento de mostrar el componente
        /// </summary>
        public event Action OnShow = () => { };

        /// <summary>
        /// Evento que se lanza en el momento de esconder la vista
        /// </summary>
        public event Action OnHide = () => { };

        /// <summary>
        /// Muestra el componente
        /// </summary>
        public void Show()
        {
            // The events start with an empty handler, so Invoke needs no null check. Handlers run
            // before IsVisible changes and still see the old state.
            OnShow.Invoke();
            IsVisible = true;
        }

        /// <summary>
        /// Esconde el componente
        /// </summary>
        public void Hide()
        {
            OnHide.Invoke();
            IsVisible = false;
        }

        /// <summary>
        /// Hide is called only when visible, so this call never raises OnHide for a component that
        /// is already hidden.
        /// </summary>
        public void HideIfVisible()
        {
            if (IsVisible)
            {
                Hide();
            }
        }
    }
    
}
