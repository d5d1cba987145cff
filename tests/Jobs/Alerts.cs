using System.Linq;
using UnityEngine;
using Xunit;
using static Lobby;

// The alerts a job opens (the prefab's clones; a scene's own blank alert fields are not among them).
public static class Alerts
{
    // The newest open alert, answered yes (or OK), with TEXT typed first when it is an input alert.
    public static void Yes(string text = null)
    {
        System.Func<Panel_Alert> open = () => Object.FindObjectsOfType<Panel_Alert>().LastOrDefault(a => a.name.EndsWith("(Clone)") && !a.IsLoading);
        Assert.True(RunUntil(() => open() != null));
        if (text != null)
            ((Panel_Input_Alert)open()).text = text;
        Panel_Alert alert = open();
        alert.onOK();
        // It closes with its tweens: the next answer is for another alert.
        Assert.True(RunUntil(() => alert == null));
    }

    // The text of every open alert.
    public static string Shown()
    {
        return string.Join("|", Object.FindObjectsOfType<Panel_Alert>().Where(a => a.name.EndsWith("(Clone)")).Select(a => a.messageLabel.text));
    }
}
