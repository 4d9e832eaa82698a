using System.Collections.Generic;
using Xunit;

// The peaks and troughs of a series, and the count of drops of more than 35.
public class DistractionManagerTests
{
    [Fact]
    public void PeaksAndTroughsThenTheDrops()
    {
        List<int> spinodals = DistractionManager.GetSpinodal(new List<int> { 70, 50, 90, 40, 80, 30, 30 });
        Assert.Equal(new[] { 90, 40, 80, 30 }, spinodals);
        Assert.Equal(2, DistractionManager.GetDistractionNumber(spinodals));
    }

    [Fact]
    public void FlatStepsCountAsRisingAndTheFirstReadingIsZeroed()
    {
        var meds = new List<int> { 9, 5, 5, 3 };
        Assert.Equal(new[] { 5 }, DistractionManager.GetSpinodal(meds));
        Assert.Equal(0, meds[0]);
    }

    [Fact]
    public void AHitThreeAheadSkipsTwo()
    {
        // 90-40 counts at n+3; the skip passes over 85-40, which would count near the end.
        Assert.Equal(1, DistractionManager.GetDistractionNumber(new List<int> { 90, 80, 85, 40, 60 }));
    }

    [Fact]
    public void NearTheEndEachEntryTestsTheNext()
    {
        Assert.Equal(1, DistractionManager.GetDistractionNumber(new List<int> { 90, 40 }));
        Assert.Equal(0, DistractionManager.GetDistractionNumber(new List<int> { 90, 60 }));
    }

    [Fact]
    public void TooShortToCount()
    {
        Assert.Equal(0, DistractionManager.GetDistractionNumber(new List<int> { 90 }));
        Assert.Equal(0, DistractionManager.GetDistractionNumber(new List<int>()));
    }
}
