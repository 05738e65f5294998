/*
 * Serializable per-element navigation settings: explicit up, down, left and right targets, an
 * on/off mode that defaults to On, and a deadEndIfEmpty flag, all public.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class ScNavigationCustom
{
    [SerializeField] public bool deadEndIfEmpty;
    [SerializeField] public Mode mode = Mode.On;
    [SerializeField] public ScSelectableUI selectOnUp;
    [SerializeField] public ScSelectableUI selectOnDown;
    [SerializeField] public ScSelectableUI selectOnLeft;
    [SerializeField] public ScSelectableUI selectOnRight;

    public enum Mode
    {
        Off = 0,
        On = 1,
    }
}
