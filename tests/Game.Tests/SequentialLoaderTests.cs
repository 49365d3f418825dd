/*
 * Checks the loader's queue rules through the log of its steps: a step that throws is passed over,
 * a step reporting false ends the run with "ready False", and an empty queue reports true.
 */
using System;
using System.Collections.Generic;
using Abstract.SequentialLoad;
using Xunit;

public class SequentialLoaderTests
{
    [Fact]
    public void AFailedStepStopsTheQueueAndAThrownOneDoesNot()
    {
        var log = new List<string>();
        var loader = new SequentialLoader(ok => log.Add("ready " + ok));
        loader.AddStep("throws", done => { log.Add("throws"); throw new InvalidOperationException(); });
        loader.AddStep("fails", done => { log.Add("fails"); done(false); });
        loader.AddStep("never", done => log.Add("never"));
        loader.StartLoad();
        Assert.Equal(new[] { "throws", "fails", "ready False" }, log);

        var empty = new List<bool>();
        // With no steps added, the callback still fires once, with true.
        new SequentialLoader(empty.Add).StartLoad();
        Assert.Equal(new[] { true }, empty);
    }
}
