/*
 * Component holding only a camera distance and a camera speed setting.
 */
using UnityEngine;


[AddComponentMenu("Game/Omniverse/CameraFocus")]
public class CameraFocus : OmniverseEntity {

    public float CameraDistance = 17f;
    public float CameraSpeed = 1f;

}
