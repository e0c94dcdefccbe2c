/*
 * Screen size captured at construction, ratios against a 750x1334 reference, and lane x offsets at
 * 1/8 and 3/8 of width.
 */
using UnityEngine;

public class ScreenHelp  {

    public float width;
    public float height;
    public float widthTimesBestScreen;
    public float heightTimesBestScreen;
    public float[] allPositionX = new float[2];
    public ScreenHelp()
    {
        width = Screen.width;
        height = Screen.height;
        widthTimesBestScreen = width / 750f;
        heightTimesBestScreen = height / 1334f;
        allPositionX[0] = width / 8; allPositionX[1] = 3 * width / 8;
    }
	
}
