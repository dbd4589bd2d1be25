/*
 * Defines five button names whose numbers place FOUR before THREE.
 */
using UnityEngine;

namespace HoloPlaySDK
{
    public enum HP_Button { ONE = 0, TWO = 1, FOUR = 2, THREE = 3, HOME = 4 };
}
