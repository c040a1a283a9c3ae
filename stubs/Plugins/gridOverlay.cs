// Stand-in for the camera script that draws the build grid. Nothing is drawn; the game only sets showMain.
using UnityEngine;

public class gridOverlay : MonoBehaviour
{
    public bool showMain;
}
