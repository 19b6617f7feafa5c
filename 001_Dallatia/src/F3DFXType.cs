/*
 * Names effect kinds by fixed integers in two ranges, so sorting by value differs from declaration
 * order.
 */
using UnityEngine;

public enum F3DFXType
{
    Vulcan = 3,
    SoloGun = 6,
    Sniper = 101,
    ShotGun = 103,
    Seeker = 2,
    RailGun = 104,
    PlasmaGun = 1,
    PlasmaBeam = 7,
    PlasmaBeamHeavy = 106,
    LightningGun = 107,
    FlameRed = 4,
    LaserImpulse = 5
}
