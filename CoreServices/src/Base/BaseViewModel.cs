namespace CoreServices.Base
{
    /// <summary>
    /// The view-model base of CoreServices: VelvoNia.Xamarin's BaseViewModel (property store, change
    /// notification, DependsOn).
    /// </summary>
    public class BaseViewModel : VelvoNia.Xamarin.BaseViewModels.BaseViewModel
    {
    }
}
