using UnityEngine;

/// <summary>
/// Marks the "MakeScreenShot" object, which BobScript looks up when a level starts. Nothing calls it: the
/// rewind's screenshot list is only ever cleared. Being in the global namespace, this is the ScreenCapture that
/// BobScript names, ahead of the engine's static one.
/// </summary>
public class ScreenCapture : MonoBehaviour {
}
