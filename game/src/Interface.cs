/*
 * Three small enums; CubeType starts at -1, so players are 0 and 1.
 */
using UnityEngine;




public enum GlassType
{
    SINGLE,
    DIVIDED
}

public enum DecalMode
{
    MESH_COLLIDER,
    MESH_FILTER
}

public enum CubeType
{
    Normal = -1,
    InPlayer1 = 0,
    InPlayer2 = 1
}
