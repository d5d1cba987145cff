/*
 * Holds a button label and an untyped resource object in two public fields.
 */
using UnityEngine;

public class TabComponentData
{
    public string buttonText;
    public object resource;

    public TabComponentData(string buttonText, object resource)
    {
        this.buttonText = buttonText;
        this.resource = resource;
    }
}
