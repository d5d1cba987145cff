using UnityEngine;

public static class Resource
{
    // Short names of the nations, used in asset paths and data keys.
    public const string NationKO = "ko";
    public const string NationUS = "us";
    public const string NationTW = "tw";

    // Bomb effect sprites, looked up by the first letter of an object's sprite name.
    public static readonly string[] spriteMap = new string[128];
    public static readonly Sprite[] spriteMap2D = new Sprite[128];
}
