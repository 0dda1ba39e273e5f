namespace CoreServices.Base
{
    /// <summary>
    /// A page's bottom dialog (the "+" menu): only shown or hidden.
    /// </summary>
    public class DialogViewModel : BaseComponentViewModel
    {
    }
}
