/*
 * Gives a UI element playful reactions. Hovering scales it by growOnRollover, leaving restores the
 * scale captured in Awake, and clicking plays a local sound and fires the "sootInteract" animator
 * trigger.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//   Attached to the ui soot to allow for playful expression and interaction for the user.

public class ScUISootController : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private UnityEngine.Animator uiSootAnim;
    [SerializeField] private Vector2 growOnRollover = new Vector2(1.2f, 1.2f);
    [SerializeField] private ScSoundData sfxSootClick;
    [SerializeField] private AudioSource localSootClick;
    private Vector3 originalSize;
    private Vector3 growSize;
    
    private void Awake()
    {
        originalSize = transform.localScale;
        // The grow size is computed once from the starting scale, and z is fixed at 1 rather than
        // scaled. For example, a start scale of (2, 2) with the default (1.2, 1.2) gives (2.4,
        // 2.4).
        growSize.x = transform.localScale.x * growOnRollover.x;
        growSize.y = transform.localScale.y * growOnRollover.y;
        growSize.z = 1.0f;
        // The sound data configures the local AudioSource here, before any click calls Play.
        sfxSootClick.SetUpLocalSound(localSootClick);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        localSootClick.Play();
        uiSootAnim.SetTrigger("sootInteract");
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        transform.localScale = growSize;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.localScale = originalSize;
    }
}
