/*
 * Unity component whose constructor and static setup method are both empty.
 */
using UnityEngine;

public class RevMobListener : MonoBehaviour {

    public RevMobListener()
    {
    }

    public static void setup() {
    }
}
