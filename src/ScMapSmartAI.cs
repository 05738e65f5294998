using UnityEngine;

/// <summary>
/// Has no behaviour, but Unity still calls the empty Update every frame.
/// </summary>
public class ScMapSmartAI : MonoBehaviour 
{
    // Update is called once per frame
    void Update () 
    {
        
    }

    private void Start()
    {
    }
}
