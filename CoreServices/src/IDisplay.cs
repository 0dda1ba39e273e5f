/*
 * Screen width, height, dpi and scale, settable by the platform, plus conversion of physical
 * inches into size requests and a safe-area check.
 */
namespace CoreServices
{
    public interface IDisplay
    {
        double Width { get; set; }
        double Height { get; set; }
        double Xdpi { get; set; }
        double Ydpi { get; set; }
        double Scale { get; set; }
        double WidthRequestInInches(double inches);
        double HeightRequestInInches(double inches);

        bool HasSafeArea();
    }
}
