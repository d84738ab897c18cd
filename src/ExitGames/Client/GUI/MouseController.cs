/*
 * Declares IsUse (No is 0, the default), GizmoType inside ExitGames.Client.GUI, and PhotonLogLevel
 * at global scope.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public enum IsUse
{
    No,Yes
}

namespace ExitGames.Client.GUI
{
    public enum GizmoType
    {
        WireSphere,
        Sphere,
        WireCube,
        Cube
    }
}

public enum PhotonLogLevel
{
    ErrorsOnly,
    Informational,
    Full
}
