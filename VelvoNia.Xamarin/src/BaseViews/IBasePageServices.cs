namespace VelvoNia.Xamarin.BaseViews
{
    /// <summary>
    /// The services a page and its view model are given; apps extend it with their own.
    /// </summary>
    public interface IBasePageServices
    {
    }
}
