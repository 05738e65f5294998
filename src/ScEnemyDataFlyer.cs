/*
 * Defines an empty enemy data asset type that can be created from the editor's asset menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Enemy/New Flyer")]
public class ScEnemyDataFlyer : ScEnemyData
{
}
