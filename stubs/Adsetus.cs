// Stand-in for the Adsetus ad SDK, an ad service that is not rebuilt here: it shows no ads and only
// prints that one was asked for, with the key that Init kept.
using System;

public static class Adsetus
{
    static string key;

    public static void Init(string adsetusKey) => key = adsetusKey;

    public static void ShowAd() => Console.WriteLine("Adsetus: an ad was asked for (key " + key + ")");
}
