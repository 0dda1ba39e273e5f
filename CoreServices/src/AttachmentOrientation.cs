namespace CoreServices
{
    /// <summary>
    /// A photo's orientation as its EXIF orientation tag gives it (the tag's number is the value).
    /// </summary>
    public enum AttachmentOrientation
    {
        Undefined = 0,
        Normal = 1,
        FlipHorizontal = 2,
        Rotate180 = 3,
        FlipVertical = 4,
        Transpose = 5,
        Rotate90 = 6,
        Transverse = 7,
        Rotate270 = 8
    }
}
