// Stand-ins for the game's ad service: the two interstitials it calls. No ad is shown; a request is
// printed, nothing more.
using System;

public class InterstitialAdForPlay
{
    public static InterstitialAdForPlay instance = new InterstitialAdForPlay();

    public void ShowInterstitial(int index) => Console.WriteLine("interstitial asked for (play)");
}

public class InterstitialAdForNextLevel
{
    public static InterstitialAdForNextLevel instance = new InterstitialAdForNextLevel();

    public void ShowInterstitial(int index) => Console.WriteLine("interstitial asked for (next level)");
}
