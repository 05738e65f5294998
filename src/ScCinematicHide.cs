/*
 * Shows or hides its game object at start: while the game is in the cinematic state, it hides
 * itself if the currently playing cinematic matches any listed entry, and otherwise it stays
 * active.
 */
using UnityEngine;

public class ScCinematicHide : MonoBehaviour
{
	[SerializeField] private ScCinematicData[] cinesToHide = null;
	private ScCinematicManager cineManager = null;

	void Start()
    {
		if (ScGameManager.Instance.GetGameState() == GameState.Cinematic)
        {
			cineManager = ScGameManager.Instance.GetCinematicManager();

			for (int i = 0; i < cinesToHide.Length; i++)
            {
				if (cineManager.CineMatch(cinesToHide[i]))
                {
					this.gameObject.SetActive(false);
					return;
                }
            }
		}

		this.gameObject.SetActive(true);
	}
}
