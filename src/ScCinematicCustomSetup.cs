/*
 * Per-cinematic hooks: subclasses must supply setup and end actions, and by default report no
 * dynamic scene.
 */
using UnityEngine;

public abstract class ScCinematicCustomSetup : MonoBehaviour
{
    public abstract void CustomCineSetup();
    public abstract void CustomCineEnd();

    public virtual bool UseDynamicScenes()
    {
        return false;
    }

    public virtual string GetDynamicScene()
    {
        return string.Empty;
    }
}
