using PowerPointAddIn1.ObjectModel;
using PowerPointAddIn1.Utils;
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

    [Fact]
    public void EachUrlHasItsOwnDownloadPathWithItsExtension()
    {
        string path = U.GetDownloadTempPathFromUrl("http://host/a.png?1");
        Assert.Equal(path, U.GetDownloadTempPathFromUrl("http://host/a.png?1"));
        Assert.NotEqual(path, U.GetDownloadTempPathFromUrl("http://host/a.png?2"));
        Assert.EndsWith(".png", path);
    }
}
