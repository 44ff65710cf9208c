/*
 * Picks one palette slot from the saved level and applies it to the camera background and to the
 * pillar materials' color and fog.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour
{
    public Color[] BackgroundColors;
    public Color[] pillarColors;
    public Camera MainCamera;
    public Material pillarMaterial;
    public Material pillarMaterial2;
    int _colorID;
    public void Start()
    {
        // Level defaults to 1 and slots cycle from 0: with 4 background colors, level 6 gives
        // (6-1)%4 = 1. pillarColors needs at least as many entries.
        _colorID = (PlayerPrefs.GetInt("level", 1) - 1) % BackgroundColors.Length;
        
        MainCamera.backgroundColor = BackgroundColors[_colorID];
        pillarMaterial.color = pillarColors[_colorID];
        pillarMaterial.SetColor("_FogColor", BackgroundColors[_colorID]);
        pillarMaterial2.SetColor("_FogColor", BackgroundColors[_colorID]);
    }


}
