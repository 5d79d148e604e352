/*
 * Callback type that receives one Unity GameObject and returns nothing.
 */
using UnityEngine;

public delegate void GameObjectDelegate(
    GameObject o
);
