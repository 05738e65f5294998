/*
 * Scrolls this object's main texture by setting the renderer material's texture offset every frame
 * from total game time times a per-axis speed, and puts the offset back to zero when the component
 * is disabled.
 */
using UnityEngine;

public class ScBackgroundScroll : MonoBehaviour
{
    [SerializeField] private float scrollSpeedX;
    [SerializeField] private float scrollSpeedY;

    private Vector2 savedOffset = Vector2.zero;
    private Renderer myRenderer;

    public float GetScrollSpeedX()
    {
        return scrollSpeedX;
    }

    public float GetScrollSpeedY()
    {
        return scrollSpeedY;
    }

    void Awake()
    {
        myRenderer = GetComponent<Renderer>();
    }

    void Update()
    {
        // The offset comes from total time, not from summed frame deltas, and wraps into 0 to 1;
        // for example, speed 0.3 at time 5 gives 1.5, which wraps to 0.5.
        float x = Mathf.Repeat(Time.time * scrollSpeedX, 1);
        float y = Mathf.Repeat(Time.time * scrollSpeedY, 1);
        Vector2 offset = new Vector2(savedOffset.x + x, savedOffset.y + y);
        myRenderer.material.SetTextureOffset("_MainTex", offset);
    }

    private void OnDisable()
    {
        myRenderer.material.SetTextureOffset("_MainTex", Vector2.zero);
    }
}
