/*
 * One news entry, loaded either from the server or from its saved folder.
 */
using System;
using UnityEngine;

[Serializable]
public class ImageData
{
    public int ID;
    public bool IsURL;
    public string URL;
    public Texture texture;
    public string ShowText;
    public int ModelID;
}
