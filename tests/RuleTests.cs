/*
 * Checks BelrolinObj's rules: type image or video decides; a file item with a .TIF, .tiff or .svg
 * URL is still an image, and a .pdf is neither.
 */
using PowerPointAddIn1.ObjectModel;
using Xunit;

public class RuleTests
{
    [Fact]
    public void ImagesAndVideosAreToldByTypeOrUrl()
    {
        Assert.True(new BelrolinObj { type = "image", url = "a" }.IsImage());
        Assert.All(new[] { "a.TIF", "a.tiff", "a.svg" }, url => Assert.True(new BelrolinObj { type = "file", url = url }.IsImage()));
        Assert.True(new BelrolinObj { type = "video", url = "a" }.IsVideo());
        BelrolinObj other = new BelrolinObj { type = "file", url = "a.pdf" };
        Assert.False(other.IsImage() || other.IsVideo());
    }
}
