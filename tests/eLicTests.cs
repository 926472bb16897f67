using eLicWrapper;
using Xunit;

public class eLicTests
{
    [Fact]
    public void StartAndStopSetAndClearRegistrationRequired()
    {
        Assert.Equal(1, eLic.minitialize());
        Assert.True(new eLic().RegistrationRequired);
        Assert.Equal(1, eLic.mterminate());
        Assert.False(new eLic().RegistrationRequired);
    }

    [Fact]
    public void ReadingsComeFromTheEngine()
    {
        var lic = new eLic();
        Assert.Equal(0, lic.MeteringType);
        Assert.Equal(0, lic.Meter);
        Assert.Equal(0, lic.AccessKey);
    }

    [Fact]
    public void TerminateLicenseIsRefusedAndNullIsHarmless()
    {
        Assert.False(new eLic().TerminateLicense(eLic.pelsaTroProductIDs.Retina.ToString()));
        Assert.False(new eLic().TerminateLicense(null));
    }
}
