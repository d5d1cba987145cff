/*
 * Checks the collection celebration. Two skins given on the server complete collection 2 at the
 * next login, which stores 1 under a per-player PlayerPrefs key. The first tap on the collection's
 * cell plays the celebration and moves the key to 2. The same tap after that opens the collection
 * info with its skins instead.
 */
using System;
using System.Linq;
using lesiam;
using UnityEngine;
using Xunit;
using static Lobby;

public class CollectionTests
{
    static bool Shows(Component panel, string text)
    {
        return panel.GetComponentsInChildren<UILabel>().Any(l => l.text == text);
    }

    [Fact]
    public void ACollectionCompletedSinceTheLastVisitIsCelebratedOnceThenShowsItsSkins()
    {
        Enter("collann");
        lock (Lobby.Server)
            foreach (int skin in new[] { 301, 302 })
                Account("collann").player.@private.items.Add(new TItem { dataID = skin, count = 1, untilAt = DateTimeOffset.UtcNow.AddYears(10).ToUnixTimeSeconds() });
        // The second login is what notices the completed collection and writes the key.
        Enter("collann");
        string key = PlayerPrefsKeys.DIRECTION_STATUS_KEYS + GameManager.Get().myPlayer.id + "_2";
        Assert.Equal(1, PlayerPrefs.GetInt(key));

        AwesomeSceneManager.Get().LoadCollection();
        Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<CollectionCell>().Any(c => c.collectionID == 2)));
        CollectionCell cell = UnityEngine.Object.FindObjectsOfType<CollectionCell>().Last(c => c.collectionID == 2);
        cell.OnClickCell();
        Assert.True(Shows(Find<Panel_GetCollectionAnimation>(), "COLLECTION_NAME_2"));
        Assert.Equal(2, PlayerPrefs.GetInt(key));

        Find<Panel_GetCollectionAnimation>().Close();
        // With the key now at 2, the same cell tap opens the info panel, not the celebration.
        cell.OnClickCell();
        Assert.True(Shows(Find<Panel_CollectionInfo>(), "COLLECTION_NAME_2"));
        Find<CollectionInfoButtonScript>().OnClickSkin();
        Assert.True(Shows(Find<Panel_CollectionInfo>(), "Collection5"));
    }
}
