/*
 * Bundles a map's sky color, textures and road grids, reading the color and road texture from the
 * scene color table.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

public class MapInfo
{
    public Vector4 skyColor;
    public string roadTexture;
    public string finalTexture;

    public List<MapGrid> roadGrids;

    public MapInfo(int sceneColorId, string finalTexture, List<MapGrid> roadGrids)
    {
        var sceneColorDesc = Game.TableMgr.GetInstance().GetSceneColorDesc(sceneColorId);
        // Divides the 0–255 channels down to 0–1; the three-argument constructor leaves W at 0.
        this.skyColor = new Vector4(sceneColorDesc.R / 255.0f, sceneColorDesc.G / 255.0f, sceneColorDesc.B / 255.0f);
        this.roadTexture = sceneColorDesc.texture;
        this.finalTexture = finalTexture;

        this.roadGrids = roadGrids;
    }
}
