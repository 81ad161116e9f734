using System.Diagnostics;
using System.Text.RegularExpressions;
using GardeNia.Auth;

namespace GardeNia.Tests;

public class AuthTests
{
    [Fact]
    public void CodeChallenge_IsTheBase64UrlSha256OfTheVerifier_AsRfc7636AppendixB()
    {
        const string verifier = "dBjftJeZ4CVP-mB92K27uhbUJU1p1r_wW1gFWFOEjXk";

        Assert.Equal("E9Melhoa2OwvFrEMTJguCHaoeK1t8URWbuGJSstw-cM", OpenIdConnect.base64urlencodeNoPadding(OpenIdConnect.sha256(verifier)));

        string random = OpenIdConnect.randomDataBase64url(32);
        Assert.Matches(new Regex("^[A-Za-z0-9_-]{43}$"), random);
        Assert.NotEqual(random, OpenIdConnect.randomDataBase64url(32));
    }

    [Fact]
    public void Scheduler_RunsItsCallbackAfterTheDelay_AndNotOnceDisposed()
    {
        var watch = Stopwatch.StartNew();
        long ranAfter = -1;
        var scheduler = new Scheduler<int>(200, () => { ranAfter = watch.ElapsedMilliseconds; return 42; });
        bool disposedRan = false;
        var disposed = new Scheduler<int>(100, () => { disposedRan = true; return 1; });
        disposed.Dispose();

        SpinWait.SpinUntil(() => scheduler.GetLastCallbackReturnValue() == 42, 5000);

        Assert.Equal(42, scheduler.GetLastCallbackReturnValue());
        Assert.InRange(ranAfter, 190, 5000);
        Assert.False(SpinWait.SpinUntil(() => disposedRan, 500));
    }
}
