/*
 * Copies the navigation save's relic-piece index into a relic animator's relicPiece parameter on
 * Start, so the animation matches the number of pieces attained.
 */
using UnityEngine;

public class ScRelicCineBrain : MonoBehaviour
{
    [SerializeField] private Animator relicAnim;
    
    private void Start()
    {
        ScLocationManager locManager = ScGameManager.Instance.GetLocationManager();

        int relicPiecesAttained = locManager.GetNavigationSave().GetRelicPiecesIndex();
        
        relicAnim.SetInteger("relicPiece", relicPiecesAttained);
    }
}
