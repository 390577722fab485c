/*
 * Checks that the plugin's OpenURL passes its URL on, by capturing Console output during the call
 * and finding the URL there.
 */
using System;
using System.IO;
using Xunit;

public class PluginTests
{
    [Fact]
    public void OpenURLHandsItsUrlToApplicationOpenURL()
    {
        var log = new StringWriter();
        var old = Console.Out;
        Console.SetOut(log);
        try { NativePlugin.OpenURL("https://example.org/help"); }
        finally { Console.SetOut(old); }
        Assert.Contains("https://example.org/help", log.ToString());
    }
}
