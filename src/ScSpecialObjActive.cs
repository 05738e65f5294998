/*
 * A special object with no behaviour beyond the base class.
 */
using UnityEngine;

public class ScSpecialObjActive : ScSpecialObj
{

}
